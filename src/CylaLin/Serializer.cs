using System;
using System.IO;
using System.Runtime.Serialization;

namespace CylaLin
{
    /// <summary>
    /// Saves records as XML through DataContractSerializer, which carries the private fields of
    /// [Serializable] classes.
    /// </summary>
    public static class Serializer
    {
        public static void Serialize<T>(T data, string path)
        {
            using (FileStream stream = File.Create(path))
            {
                new DataContractSerializer(typeof(T)).WriteObject(stream, data);
            }
        }

        // A missing or unreadable file reads as null.
        public static T Deserialize<T>(string path) where T : class
        {
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
