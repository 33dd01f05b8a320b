using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UC2CT.Model.Project;

namespace UC2CT.Service
{
    /// <summary>
    /// BinaryExporter is used only inside this assembly. So make this class as internal.
    /// </summary>
    class BinaryExporter
    {
        /// <summary>
        /// FileMode.Create truncates an existing file at this path before the project graph is
        /// written into it.
        /// </summary>
        public void Serialize(string path, ProjectInfo project)
        {
            using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(fileStream, project);
            }
        }

        public object Deserialize(string path)
        {
            using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                // The binder is set only for reading: it decides which types the file may have
                // created. Serialize writes only the object the caller passes.
                var binaryFormatter = new BinaryFormatter { Binder = new ProjectBinder() };
                return binaryFormatter.Deserialize(fileStream);
            }
        }

        /// <summary>
        /// Lets a project file create only the types a project is made of: the project's own types,
        /// primitives, strings and the generic collections of them. Any other type is refused.
        /// </summary>
        private class ProjectBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // A name that no loaded assembly resolves gives null here and is refused like any
                // other type outside the project.
                var type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsProjectType(type))
                {
                    throw new SerializationException(typeName + " is not part of a UC2CT project.");
                }
                return type;
            }

            private static bool IsProjectType(Type type)
            {
                if (type.IsArray)
                {
                    // An array is judged by its element type, so string[][] recurses twice down to
                    // string.
                    return IsProjectType(type.GetElementType());
                }
                // Generic arguments must pass as well. List<string> is let through, but
                // Dictionary<string, object> is refused, because object is neither primitive nor
                // string nor in System.Collections.Generic. A non-generic type has no arguments,
                // so All gives true for it.
                return (type.Assembly == typeof(ProjectInfo).Assembly || type.IsPrimitive || type == typeof(string)
                        || type.Namespace == "System.Collections.Generic")
                       && type.GetGenericArguments().All(IsProjectType);
            }
        }
    }
}
