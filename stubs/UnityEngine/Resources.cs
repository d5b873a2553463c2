// Stand-in for UnityEngine.Resources: loads what the host registered (Engine.AddResource,
// Engine.AddPrefab, Engine.LoadAssetTable); a path with no asset loads a blank placeholder.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset { get { return loaded; } }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// The registered asset, or a blank placeholder registered on first load: an empty GameObject named
        /// after the last path part, or an empty object of the asked type. Null when the asset is of another type.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (!Engine.resources.TryGetValue(path, out var asset) || asset == null)
            {
                if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    asset = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                    Engine.AddResource(path, asset);
                }
                else if (type.IsAbstract)
                    return null;
                else
                {
                    asset = (Object)Activator.CreateInstance(type, true);
                    asset.name = path.Substring(path.LastIndexOf('/') + 1);
                    Engine.resources[path] = asset;
                }
            }
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        /// <summary>Loads at once; the request is already done.</summary>
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { loaded = Load(path) }; }

        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            return (T)Load("builtin:" + path, typeof(T));
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
