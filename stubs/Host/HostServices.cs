// Stand-in for the ServiceTool host's own services: the configuration, users, groups and
// localizer that the host hands to a plug-in. Plain data holders; unzipping is done for real.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Vallario.ServiceTool.Interface
{
    public class HostGroup : IGroup
    {
        public HostGroup(string name, string description = "")
        {
            Name = name;
            Description = description;
        }

        public string Name { get; }
        public string Description { get; }
    }

    public class HostUser : IUser
    {
        public HostUser(string userName, string firstName, string lastName, params IGroup[] groups)
        {
            UserName = userName;
            FirstName = firstName;
            LastName = lastName;
            Groups = new List<IGroup>(groups);
        }

        public string UserName { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public IList<IGroup> Groups { get; }
    }

    public class HostConfiguration : IConfiguration
    {
        public int DeviceId { get; set; }
        public IList<IGroup> Groups { get; } = new List<IGroup>();
        public IList<IUser> Users { get; } = new List<IUser>();
        public IUser LoggedInUser { get; set; }
        public object MainWindow { get; set; }
        public string TempFolder { get; set; } = Path.GetTempPath();

        public void unzipFile(string zipFile, string folder)
        {
            Directory.CreateDirectory(folder);
            using (ZipArchive archive = ZipFile.OpenRead(zipFile))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string target = Path.Combine(folder, entry.FullName);
                    if (entry.Name.Length == 0)
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }
        }

        public void removeUnzippedFiles(string zipFile, string folder)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipFile))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string target = Path.Combine(folder, entry.FullName);
                    if (entry.Name.Length > 0 && File.Exists(target))
                    {
                        File.Delete(target);
                    }
                }
            }
        }
    }

    /// <summary>Answers every key with the default text the plug-in passes.</summary>
    public class HostLocalizer : ILocalizer
    {
        public string FindText(string key, string defaultText)
        {
            return defaultText;
        }
    }
}
