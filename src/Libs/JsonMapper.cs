using System.IO;
using Libs.Mapper;
using UnityEngine;

namespace Libs
{
    /// <summary>
    /// One JSON file per name; the name is the file's full path, used as it is.
    /// </summary>
    public class JsonMapper<T> : IMapper<T>
    {
        public Option<T> Find(string name)
        {
            if (!File.Exists(name))
            {
                return Option.empty<T>();
            }
            return Option.some(JsonUtility.FromJson<T>(File.ReadAllText(name)));
        }

        public void Store(string name, T instance)
        {
            // The folder may not exist yet on the first save.
            Directory.CreateDirectory(Path.GetDirectoryName(name));
            File.WriteAllText(name, JsonUtility.ToJson(instance));
        }

        public void Remove(string name)
        {
            // Deleting a file that is not there does nothing.
            File.Delete(name);
        }
    }
}
