using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UC2CT.Model.Project;

namespace UC2CT.Service
{
    /// <summary>
    /// BinaryExporter is used only inside this assembly. So make this class as internal.
    /// </summary>
    class BinaryExporter
    {
        public void Serialize(string path, ProjectInfo project)
        {
            var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
            var binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(fileStream, project);
            fileStream.Close();
        }

        public object Deserialize(string path)
        {
            var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            var binaryFormatter = new BinaryFormatter();
            var project = binaryFormatter.Deserialize(fileStream);
            fileStream.Close();

            return project;
        }
    }
}
