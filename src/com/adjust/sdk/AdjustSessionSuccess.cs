/*
 * Holds what is known about a successful session: adid, message, timestamp and the server response
 * as a dictionary. It can be built from a string map or from a JSON string, and either constructor
 * stops early on null input, leaving every property unset. The response is kept only when it
 * parses to a JSON object, and AdjustUtils.WriteJsonResponseDictionary copies it into
 * JsonResponse. GetJsonResponse turns it back into compact text.
 */
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public class AdjustSessionSuccess
    {
        public string Adid { get; set; }
        public string Message { get; set; }
        public string Timestamp { get; set; }
        // Should be a dictionary representing reponse of successful session.
        public Dictionary<string, object> JsonResponse { get; set; }

        public AdjustSessionSuccess() { }

        public AdjustSessionSuccess(Dictionary<string, string> sessionSuccessDataMap) {
            if (sessionSuccessDataMap == null) {
                return;
            }

            // buidling Adid and Message.
            Adid = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyAdid);
            Message = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyMessage);
            Timestamp = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyTimestamp);
            string jsonResponseStr = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyJsonResponse);
            var jsonResponse = JSON.Parse(jsonResponseStr);
            // Responses that are not JSON objects are dropped, leaving JsonResponse null.
            if (jsonResponse != null && jsonResponse.AsObject != null) {
                // buidling JsonResponse.
                JsonResponse = new Dictionary<string, object>();
                AdjustUtils.WriteJsonResponseDictionary(jsonResponse.AsObject, JsonResponse);
            }
        }

        public AdjustSessionSuccess(string jsonString) {
            var jsonData = JSON.Parse(jsonString);
            if (jsonData == null) {
                return;
            }

            // Building Adid, Message and Timestamp.
            Adid = AdjustUtils.GetJsonString(jsonData, AdjustUtils.KeyAdid);
            Message = AdjustUtils.GetJsonString(jsonData, AdjustUtils.KeyMessage);
            // There is no retry flag here, so only the three strings are read before the response.
            Timestamp = AdjustUtils.GetJsonString(jsonData, AdjustUtils.KeyTimestamp);

            // A missing response, or one that is not an object, returns early with JsonResponse
            // left null.
            var jsonResponse = jsonData[AdjustUtils.KeyJsonResponse];
            if (jsonResponse == null) {
                return;
            }
            if (jsonResponse.AsObject == null) {
                return;
            }

            // buidling JsonResponse.
            this.JsonResponse = new Dictionary<string, object>();
            AdjustUtils.WriteJsonResponseDictionary(jsonResponse.AsObject, this.JsonResponse);
        }

        /// <summary>
        /// When the text parses, any existing dictionary is replaced by a new one; otherwise
        /// JsonResponse is left as it was.
        /// </summary>
        public void BuildJsonResponseFromString(string jsonResponseString) {
            var jsonResponse = JSON.Parse(jsonResponseString);
            if (jsonResponse == null) {
                return;
            }

            // buidling JsonResponse.
            this.JsonResponse = new Dictionary<string, object>();
            AdjustUtils.WriteJsonResponseDictionary(jsonResponse.AsObject, this.JsonResponse);
        }

        public string GetJsonResponse() {
            // Depends on JsonResponse, which stays null when no object response was built.
            return AdjustUtils.GetJsonResponseCompact(JsonResponse);
        }
    }
}
