// Stand-in for the ECU device behind the Samtec interface: a plain simulated control unit that
// answers KWP2000 requests (positive reply = service id + 0x40, negative = 7F sid nrc) and keeps
// what is written to it. Built and filled by the test; nothing is canned.
using System;
using System.Collections.Generic;

namespace EcuSimulation
{
    public class SimulatedEcu
    {
        // Block length L of the 74/75 replies: a 36 frame carries L bytes of download data, an
        // upload frame "76 seq 00" carries L-2 bytes.
        private const byte BlockLength = 0x82;

        private readonly Random random;
        private readonly Dictionary<uint, byte> memory = new Dictionary<uint, byte>();

        private bool unlocked;
        private byte seedLevel;
        private byte[] seed;

        private bool downloadOpen;
        private uint downloadPointer;

        private bool uploadOpen;
        private bool uploadIsImage;
        private uint uploadStart;
        private uint uploadSize;
        private uint uploadPointer;

        public SimulatedEcu(int randomSeed = 0)
        {
            random = new Random(randomSeed);
        }

        /// <summary>Key for a seed: (seed level, seed) → key. Without a rule no key fits.</summary>
        public Func<byte, byte[], byte[]> KeyRule { get; set; }

        /// <summary>Seed length: 2 for CBCU/ZR32A, 4 for DMUX3/DMUX32.</summary>
        public int SeedLength { get; set; } = 2;

        /// <summary>Seed answered to every seed request; null gives a fresh random seed each time.</summary>
        public byte[] FixedSeed { get; set; }

        /// <summary>Identification records by option; 1A reads them, 3B writes them.</summary>
        public Dictionary<byte, byte[]> Records { get; } = new Dictionary<byte, byte[]>();

        /// <summary>Customer code answered to 31 FC 20; null answers 7F 31 12.</summary>
        public byte? CustomerCode { get; set; }

        /// <summary>Odometer read by 31 FC 31 and written by 31 FC 30 + 4 bytes (big-endian).</summary>
        public uint Odometer { get; set; }

        /// <summary>Set by 31 FC 01, cleared by 32 FC 01.</summary>
        public bool PlcRunning { get; private set; }

        /// <summary>Stored DTCs, each entry as it appears in the 58/57 reply.</summary>
        public List<byte[]> Dtcs { get; } = new List<byte[]>();

        /// <summary>Memory ranges (start, length) holding DTC records; the ZR32A clear erases them.</summary>
        public Dictionary<uint, int> DtcBuffers { get; } = new Dictionary<uint, int>();

        /// <summary>Uploads (35) starting at one of these addresses are images: the first 76
        /// frame carries the total length, little-endian, before the data.</summary>
        public List<uint> ImageUploadAddresses { get; } = new List<uint>();

        /// <summary>Every request received, in order.</summary>
        public List<byte[]> Requests { get; } = new List<byte[]>();

        public byte[] ReadMemory(uint address, int length)
        {
            var data = new byte[length];
            for (int i = 0; i < length; i++)
            {
                byte value;
                data[i] = memory.TryGetValue(address + (uint)i, out value) ? value : (byte)0xFF;
            }
            return data;
        }

        public void WriteMemory(uint address, byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
                memory[address + (uint)i] = data[i];
        }

        public byte[] Handle(byte[] request)
        {
            Requests.Add(request);
            byte sid = request[0];

            switch (sid)
            {
                case 0x81:
                    return new byte[] { 0xC1 };
                case 0x82:
                    EndCommunication();
                    return new byte[] { 0xC2 };
                case 0x11:
                    EndCommunication();
                    return new byte[] { 0x51 };
                case 0x10:
                    unlocked = false;
                    return new byte[] { 0x50, request[1] };
                case 0x27:
                    return SecurityAccess(request);
                case 0x1A:
                    return ReadIdentification(request);
                case 0x14:
                    Dtcs.Clear();
                    return new byte[] { 0x54 };
                case 0x18:
                    return DtcReply(0x58);
                case 0x17:
                    return DtcReply(0x57);
                case 0x23:
                    return Concat(new byte[] { 0x63 }, ReadMemory(Address(request, 1), request[4]));
                case 0x36:
                    return TransferData(request);
                case 0x37:
                    downloadOpen = false;
                    uploadOpen = false;
                    return new byte[] { 0x77 };
                case 0x31:
                    if (IsCustomerRequest(request))
                        return CustomerCode.HasValue ? new byte[] { 0x71, 0xFC, CustomerCode.Value } : Negative(sid, 0x12);
                    break;
                case 0x3B:
                case 0x3D:
                case 0x32:
                case 0x34:
                case 0x35:
                    break;
                default:
                    return Negative(sid, 0x11);
            }

            // The services below need the unlock.
            if (!unlocked)
                return Negative(sid, 0x33);

            switch (sid)
            {
                case 0x3B:
                    Records[request[1]] = Tail(request, 2);
                    return new byte[] { 0x7B, request[1] };
                case 0x3D:
                    WriteMemory(Address(request, 1), Tail(request, 5));
                    return new byte[] { 0x7D };
                case 0x34:
                    downloadOpen = true;
                    downloadPointer = Address(request, 1);
                    return new byte[] { 0x74, BlockLength };
                case 0x35:
                    uploadOpen = true;
                    uploadStart = Address(request, 1);
                    uploadSize = Address(request, 5);
                    uploadPointer = uploadStart;
                    uploadIsImage = ImageUploadAddresses.Contains(uploadStart);
                    return new byte[] { 0x75, BlockLength };
                case 0x31:
                    return StartRoutine(request);
                default: // 0x32
                    if (request.Length == 3 && request[1] == 0xFC && request[2] == 0x01)
                    {
                        PlcRunning = false;
                        return new byte[] { 0x72, 0xFC };
                    }
                    return Negative(sid, 0x12);
            }
        }

        private byte[] SecurityAccess(byte[] request)
        {
            byte level = request[1];
            if (level % 2 == 1)
            {
                seedLevel = level;
                seed = new byte[SeedLength];
                random.NextBytes(seed);
                seed = FixedSeed ?? seed;
                return Concat(new byte[] { 0x67, level }, seed);
            }

            byte[] key = Tail(request, 2);
            if (seed == null || level != seedLevel + 1 || KeyRule == null || !Same(KeyRule(seedLevel, seed), key))
                return Negative(0x27, 0x35);

            unlocked = true;
            seed = null;
            return new byte[] { 0x67, level };
        }

        private byte[] ReadIdentification(byte[] request)
        {
            byte[] record;
            if (!Records.TryGetValue(request[1], out record))
                return Negative(0x1A, 0x12);
            return Concat(new byte[] { 0x5A, request[1] }, record);
        }

        private byte[] DtcReply(byte positive)
        {
            var reply = new List<byte> { positive, (byte)Dtcs.Count };
            foreach (byte[] dtc in Dtcs)
                reply.AddRange(dtc);
            return reply.ToArray();
        }

        private byte[] TransferData(byte[] request)
        {
            if (downloadOpen)
            {
                byte[] data = Tail(request, 1);
                WriteMemory(downloadPointer, data);
                downloadPointer += (uint)data.Length;
                return new byte[] { 0x76 };
            }

            if (uploadOpen)
            {
                var reply = new List<byte> { 0x76, request[1], 0x00 };
                int count = BlockLength - 2;
                if (uploadIsImage && uploadPointer == uploadStart)
                {
                    reply.AddRange(BitConverter.GetBytes(uploadSize)); // little-endian
                    count = BlockLength - 6;
                }
                // An image is sent in whole frames (the reader cuts it to the length); any other
                // upload ends at its range or at the first byte not held (erased or never written).
                if (!uploadIsImage)
                {
                    count = (int)Math.Min(count, uploadStart + uploadSize - uploadPointer);
                    int held = 0;
                    while (held < count && memory.ContainsKey(uploadPointer + (uint)held))
                        held++;
                    count = held;
                }
                reply.AddRange(ReadMemory(uploadPointer, count));
                uploadPointer += (uint)count;
                return reply.ToArray();
            }

            return Negative(0x36, 0x12);
        }

        private byte[] StartRoutine(byte[] request)
        {
            byte rli = request[1];
            byte[] args = Tail(request, 2);

            if (rli == 0xFD && args.Length == 7 && args[0] == 0x09)
            {
                uint start = Address(args, 1);
                uint end = Address(args, 4);
                for (uint a = start; a <= end; a++)
                    memory.Remove(a);
                return new byte[] { 0x71, 0xFD };
            }
            if (rli == 0xFD && args.Length == 1 && (args[0] == 0x0A || args[0] == 0x0C))
                return new byte[] { 0x71, 0xFD };

            if (rli == 0xFC && args.Length == 1)
            {
                switch (args[0])
                {
                    case 0x01: // PLC start
                        PlcRunning = true;
                        return new byte[] { 0x71, 0xFC };
                    case 0x02: // transfer EEPROM variables
                    case 0x03: // transfer EEPROM parameters
                        return new byte[] { 0x71, 0xFC };
                    case 0x31: // odometer get
                        return Concat(new byte[] { 0x71, 0xFC }, new byte[] { (byte)(Odometer >> 24), (byte)(Odometer >> 16), (byte)(Odometer >> 8), (byte)Odometer });
                }
            }
            if (rli == 0xFC && args.Length == 5 && args[0] == 0x30) // odometer set
            {
                Odometer = ((uint)args[1] << 24) | ((uint)args[2] << 16) | ((uint)args[3] << 8) | args[4];
                return new byte[] { 0x71, 0xFC };
            }
            if (rli == 0xFC && args.Length == 2 && (args[1] == 0x01 || args[1] == 0x02)) // ZR32A clear
            {
                Dtcs.Clear();
                foreach (KeyValuePair<uint, int> buffer in DtcBuffers)
                    for (uint a = buffer.Key; a < buffer.Key + buffer.Value; a++)
                        memory.Remove(a);
                return new byte[] { 0x71, 0xFC };
            }

            return Negative(0x31, 0x12);
        }

        private static bool IsCustomerRequest(byte[] request)
        {
            return request.Length == 3 && request[1] == 0xFC && request[2] == 0x20;
        }

        private void EndCommunication()
        {
            unlocked = false;
            seed = null;
            downloadOpen = false;
            uploadOpen = false;
        }

        private static uint Address(byte[] bytes, int index)
        {
            return ((uint)bytes[index] << 16) | ((uint)bytes[index + 1] << 8) | bytes[index + 2];
        }

        private static byte[] Tail(byte[] bytes, int index)
        {
            var tail = new byte[Math.Max(0, bytes.Length - index)];
            Array.Copy(bytes, index, tail, 0, tail.Length);
            return tail;
        }

        private static byte[] Concat(byte[] first, byte[] second)
        {
            var result = new byte[first.Length + second.Length];
            first.CopyTo(result, 0);
            second.CopyTo(result, first.Length);
            return result;
        }

        private static bool Same(byte[] a, byte[] b)
        {
            if (a == null || a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }

        private static byte[] Negative(byte sid, byte nrc)
        {
            return new byte[] { 0x7F, sid, nrc };
        }
    }
}
