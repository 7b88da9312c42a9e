// Stand-in for the file transmission of the Samtec diagnostic interface (SAMDIAXLib): sends an
// imported file to the ECU. The whole file is one block (file offset 0, memory address = file
// offset). Start sends the block before returning: as 36 frames while a download is open,
// otherwise as 3D writes of at most 255 bytes; then it raises Progress (lMode 2), or
// StatusMessage (lType 1) when the ECU answers negatively or not at all.
using System;
using AxSAMDIAXLib;

namespace SAMDIAXLib
{
    public interface ISamFileTransmission
    {
        int BlockNumber { get; }

        int CurrentFilePosition { get; }

        int get_BlockPosition(int block);

        int get_BlockSize(int block);

        int get_BlockMemoryAddress(int block);

        int get_BlockMemorySize(int block);

        bool Start(int block);

        void Resume();

        string Response { set; }

        string ResponseMask { set; }

        bool ResponseEqual { set; }

        bool ResponseWhole { set; }

        bool Silent { set; }
    }

    public class SamFileTransmission : ISamFileTransmission
    {
        private readonly AxSamDiaX device;
        private readonly byte[] data;

        internal SamFileTransmission(AxSamDiaX device, byte[] data)
        {
            this.device = device;
            this.data = data;
        }

        public int BlockNumber { get { return 1; } }

        public int CurrentFilePosition { get; private set; }

        public int get_BlockPosition(int block) { return 0; }

        public int get_BlockSize(int block) { return data.Length; }

        public int get_BlockMemoryAddress(int block) { return get_BlockPosition(block); }

        public int get_BlockMemorySize(int block) { return get_BlockSize(block); }

        public string Response { get; set; }

        public string ResponseMask { get; set; }

        public bool ResponseEqual { get; set; }

        public bool ResponseWhole { get; set; }

        public bool Silent { get; set; }

        public bool Start(int block)
        {
            int position = get_BlockPosition(block);
            int end = position + get_BlockSize(block);
            bool download = device.DownloadOpen;
            CurrentFilePosition = position;

            while (CurrentFilePosition < end)
            {
                int count = Math.Min(download ? device.DownloadFrameLength : 255, end - CurrentFilePosition);
                byte[] request;
                byte expected;
                if (download)
                {
                    request = new byte[1 + count];
                    request[0] = 0x36;
                    Array.Copy(data, CurrentFilePosition, request, 1, count);
                    expected = 0x76;
                }
                else
                {
                    int address = get_BlockMemoryAddress(block) + CurrentFilePosition - position;
                    request = new byte[5 + count];
                    request[0] = 0x3D;
                    request[1] = (byte)(address >> 16);
                    request[2] = (byte)(address >> 8);
                    request[3] = (byte)address;
                    request[4] = (byte)count;
                    Array.Copy(data, CurrentFilePosition, request, 5, count);
                    expected = 0x7D;
                }

                byte[] reply = device.Exchange(request);
                if (reply == null || reply[0] != expected)
                {
                    device.RaiseStatusMessage(1);
                    return true;
                }
                CurrentFilePosition += count;
            }

            device.RaiseProgress(2);
            return true;
        }

        public void Resume()
        {
        }
    }
}
