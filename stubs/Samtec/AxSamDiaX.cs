// Stand-in for the Samtec diagnostic interface control (ActiveX AxSAMDIAXLib.AxSamDiaX): a plain
// simulated device. Each device id may carry a simulated ECU; Exchange passes a KWP2000 request to
// the ECU on the selected Device and returns its reply, or null when nothing answers.
using System.Collections.Generic;
using EcuSimulation;
using SAMDIAXLib;

namespace AxSAMDIAXLib
{
    public class AxSamDiaX
    {
        private readonly Dictionary<int, SimulatedEcu> ecus = new Dictionary<int, SimulatedEcu>();
        private int device = -1;

        public AxSamDiaX()
        {
            Files = new SamFileCollection(this);
            Parameters = new SamParameterCollection();
        }

        /// <summary>A device with the ECU attached at id 0.</summary>
        public AxSamDiaX(SimulatedEcu ecu) : this()
        {
            Connect(0, ecu);
        }

        public void Connect(int id, SimulatedEcu ecu)
        {
            ecus[id] = ecu;
        }

        /// <summary>Keeps only an id that has an ECU; any other reads back -1.</summary>
        public int Device
        {
            get { return device; }
            set { device = ecus.ContainsKey(value) ? value : -1; }
        }

        public int SyncTimeout { get; set; }

        public ISamFileCollection Files { get; }

        public ISamParameterCollection Parameters { get; }

        public event _DSamDiaXEvents_ProgressEventHandler Progress;

        public event _DSamDiaXEvents_StatusMessageEventHandler StatusMessage;

        /// <summary>Open download seen on the line (34 answered 74, until 37, 82 or 11): a file
        /// transmission then sends 36 frames of this length.</summary>
        internal bool DownloadOpen { get; private set; }

        internal int DownloadFrameLength { get; private set; }

        public byte[] Exchange(byte[] request)
        {
            SimulatedEcu ecu;
            if (!ecus.TryGetValue(device, out ecu))
                return null;

            byte[] reply = ecu.Handle(request);
            if (request[0] == 0x34 && reply[0] == 0x74)
            {
                DownloadOpen = true;
                DownloadFrameLength = reply[1];
            }
            else if (request[0] == 0x37 || request[0] == 0x82 || request[0] == 0x11)
            {
                DownloadOpen = false;
            }
            return reply;
        }

        internal void RaiseProgress(int mode)
        {
            Progress?.Invoke(this, new _DSamDiaXEvents_ProgressEvent(mode));
        }

        internal void RaiseStatusMessage(int type)
        {
            StatusMessage?.Invoke(this, new _DSamDiaXEvents_StatusMessageEvent(type));
        }
    }
}
