// Stand-in for the file collection of the Samtec diagnostic interface (SAMDIAXLib): files are
// imported from the PC folder under a name and handed out with their transmission. The import
// spec is not parsed: the source is the longest PC-folder file name found in it.
using System;
using System.Collections.Generic;
using System.IO;
using AxSAMDIAXLib;

namespace SAMDIAXLib
{
    public interface ISamFileCollection
    {
        int TargetSystem { set; }

        string PCFolder { set; }

        bool Import(string name, int type, string spec);

        ISamFile this[object name] { get; }
    }

    public interface ISamFile
    {
        ISamFileTransmission FileTransmission { get; }
    }

    internal class SamFileCollection : ISamFileCollection
    {
        private readonly AxSamDiaX device;
        private readonly Dictionary<string, ISamFile> files = new Dictionary<string, ISamFile>();
        private string folder;

        public SamFileCollection(AxSamDiaX device)
        {
            this.device = device;
        }

        public int TargetSystem { set { } }

        public string PCFolder { set { folder = value; } }

        public bool Import(string name, int type, string spec)
        {
            string source = null;
            foreach (string path in Directory.GetFiles(folder))
            {
                string fileName = Path.GetFileName(path);
                if (spec.IndexOf(fileName, StringComparison.OrdinalIgnoreCase) >= 0
                    && (source == null || fileName.Length > Path.GetFileName(source).Length))
                    source = path;
            }
            if (source == null)
                return false;

            files[name] = new SamFile(new SamFileTransmission(device, File.ReadAllBytes(source)));
            return true;
        }

        public ISamFile this[object name]
        {
            get { return files[(string)name]; }
        }
    }

    internal class SamFile : ISamFile
    {
        public SamFile(ISamFileTransmission transmission)
        {
            FileTransmission = transmission;
        }

        public ISamFileTransmission FileTransmission { get; }
    }
}
