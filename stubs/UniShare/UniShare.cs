// Stand-in for UniShare (bundled JsonFx-style JSON: UniShare.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---- UniShare (bundles a JsonFx-1.x-style serializer as UniShare.Json; UniShare / UniShare.ES2 imported but unused) ----
namespace UniShare { internal class __NamespaceOnly { } }
namespace UniShare.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string value) => throw new System.NotImplementedException();
        public static object Deserialize(string value) => throw new System.NotImplementedException();
    }
    public class JsonWriter
    {
        public static string Serialize(object value) => throw new System.NotImplementedException();
    }
}
namespace UniShare.ES2 { internal class __NamespaceOnly { } }

