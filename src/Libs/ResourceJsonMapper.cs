using System;
using Libs.Mapper;
using UnityEngine;

namespace Libs
{
    /// <summary>
    /// Reads JSON bundled as a TextAsset at a Resources path. Resources are read-only.
    /// </summary>
    public class ResourceJsonMapper<T> : IMapper<T>
    {
        public Option<T> Find(string name)
        {
            var asset = Resources.Load(name) as TextAsset;
            return asset == null ? Option.empty<T>() : Option.some(JsonUtility.FromJson<T>(asset.text));
        }

        public void Store(string name, T instance)
        {
            throw new NotSupportedException("Resources are read-only");
        }

        public void Remove(string name)
        {
            throw new NotSupportedException("Resources are read-only");
        }
    }
}
