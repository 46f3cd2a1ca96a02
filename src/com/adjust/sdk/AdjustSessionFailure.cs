/*
 * Holds what is known about a failed session: adid, message, timestamp, whether a retry will
 * follow, and the server response as a dictionary. One constructor reads a string map, another
 * parses a JSON string, and both stop early on null input, leaving every property unset. The
 * response is kept only when it parses to a JSON object, and then it is copied into JsonResponse
 * by AdjustUtils.WriteJsonResponseDictionary. GetJsonResponse turns that dictionary back into
 * compact text.
 */
using System;
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public class AdjustSessionFailure
    {
        public string Adid { get; set; }
        public string Message { get; set; }
        public string Timestamp { get; set; }
        public bool WillRetry { get; set; }
        // Should be a dictionary representing reponse of failed session.
        public Dictionary<string, object> JsonResponse { get; set; }

        public AdjustSessionFailure() { }

        public AdjustSessionFailure(Dictionary<string, string> sessionFailureDataMap) {
            if (sessionFailureDataMap == null) {
                return;
            }

            Adid = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyAdid);
            Message = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyMessage);
            Timestamp = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyTimestamp);
            bool willRetry;
            // WillRetry is set only when the text parses as a boolean, such as "true" or "False"
            // in any case; otherwise it keeps its default of false.
            if (Boolean.TryParse(AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyWillRetry), out willRetry))
            {
                WillRetry = willRetry;
            }
            string jsonResponseStr = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyJsonResponse);
            var jsonResponseJsonData = JSON.Parse(jsonResponseStr);
            // Responses that are not JSON objects are dropped, leaving JsonResponse null.
            if (jsonResponseJsonData != null && jsonResponseJsonData.AsObject != null)
            {
                // buidling JsonResponse.
                JsonResponse = new Dictionary<string, object>();
                AdjustUtils.WriteJsonResponseDictionary(jsonResponseJsonData.AsObject, JsonResponse);
            }
        }

        public AdjustSessionFailure(string jsonString) {
            var jsonData = JSON.Parse(jsonString);
            if (jsonData == null) {
                return;
            }

            // Building Adid, Message and Timestamp.
            Adid = AdjustUtils.GetJsonString(jsonData, AdjustUtils.KeyAdid);
            Message = AdjustUtils.GetJsonString(jsonData, AdjustUtils.KeyMessage);
            Timestamp = AdjustUtils.GetJsonString(jsonData, AdjustUtils.KeyTimestamp);
            // Convert.ToBoolean returns false for null text and throws FormatException for text
            // other than true or false, unlike the TryParse used in the map constructor.
            WillRetry = System.Convert.ToBoolean(AdjustUtils.GetJsonString(jsonData, AdjustUtils.KeyWillRetry));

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
