// Stand-in for the org.vxwo.csharp.json library's JsonTool (not served by any registry): the client
// only calls Serialize to log a message it has no handler for. It hands the work to System.Text.Json.
using System.Text.Json;

namespace org.vxwo.csharp.json
{
    public static class JsonTool
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Writes the public fields and properties of obj as JSON text; null gives "null".</summary>
        public static string Serialize(object obj)
        {
            if (obj == null)
                return "null";
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }
    }
}
