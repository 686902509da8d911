// Replacement for Boomlagoon JSON's JSONObject: written from the game's calls, not its code.
// Parsing is handed on to System.Text.Json.
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        readonly JsonElement mRoot;

        JSONObject(JsonElement root) { mRoot = root; }

        /// <summary>The object written in text, or null when the text is not a JSON object.</summary>
        public static JSONObject Parse(string text)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text ?? ""))
                    return doc.RootElement.ValueKind == JsonValueKind.Object ? new JSONObject(doc.RootElement.Clone()) : null;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>The string under key, or null when there is none.</summary>
        public string GetString(string key)
        {
            JsonElement value;
            return mRoot.TryGetProperty(key, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
        }
    }
}
