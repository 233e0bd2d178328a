using Newtonsoft.Json.Linq;

namespace quadaDex
{
    public static class JsonExt
    {
        public static string GetValue(this JToken token, string id, string defValue)
        {
            // On a JObject the string indexer gives null for a missing key, but a key present with
            // JSON null comes back as a JValue, so it is converted rather than defaulted.
            var js = token[id];
            if (js == null)
                return defValue;
            return js.ToString();
        }
        public static bool GetValue(this JToken token, string id, bool defValue)
        {
            var js = token[id];
            if (js == null)
                return defValue;

            return js.ToBool();
        }
        public static int GetValue(this JToken token, string id, int defValue)
        {
            var js = token[id];
            if (js == null)
                return defValue;
            return js.ToInt(defValue);
        }
        public static int GetValue(this JToken token, string id, int min, int max, int defValue)
        {
            int value = token.GetValue(id, defValue);

            // Bounds are inclusive: with min 1 and max 10, a stored 0 or 11 returns defValue while
            // 10 is kept.
            if (value < min || value > max)
                return defValue;
            return value;
        }
        public static long GetValue(this JToken token, string id, long defValue)
        {
            var js = token[id];
            if (js == null)
                return defValue;
            return js.ToInt64(defValue);
        }
        public static decimal GetValue(this JToken token, string id, decimal defValue)
        {
            var js = token[id];
            if (js == null)
                return defValue;
            return js.ToDecimal(defValue);
        }
        public static double GetValue(this JToken token, string id, double defValue)
        {
            var js = token[id];
            if (js == null)
                return defValue;
            return js.ToDouble(defValue);
        }
        public static JArray GetValue(this JToken token, string id, JArray defValue)
        {
            var js = token[id];
            if (js == null)
                return defValue;
            // A value of another kind, such as an object or string where an array is expected,
            // yields defValue instead of an error.
            var js2 = js as JArray;
            if (js2 != null)
            {
                return js2;
            }
            return defValue;
        }
        public static JObject GetValue(this JToken token, string id, JObject defValue)
        {
            var js = token[id];
            if (js == null)
                return defValue;
            var js2 = js as JObject;
            if (js2 != null)
            {
                return js2;
            }
            return defValue;
        }
    }
}
