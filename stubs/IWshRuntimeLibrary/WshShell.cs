// Stand-in for Windows Script Host's WshShell and WshShortcut (COM), which this machine lacks: a shortcut is a small text file.
using System.IO;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string path)
        {
            return new WshShortcut(path);
        }
    }

    /// <summary>
    /// Save writes the target and the description as lines of a text file at the shortcut's path.
    /// </summary>
    public class WshShortcut : IWshShortcut
    {
        private readonly string path;

        public WshShortcut(string path)
        {
            this.path = path;
        }

        public string Description { get; set; }
        public string TargetPath { get; set; }

        public void Save()
        {
            File.WriteAllText(path, "TargetPath=" + TargetPath + "\nDescription=" + Description + "\n");
        }
    }
}
