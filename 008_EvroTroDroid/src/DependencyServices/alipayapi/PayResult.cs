/*
 * Parses a semicolon-separated payment result string of key={value} pairs into status, result and
 * memo fields. The values are read back through the getters or ToString, and AlipayValue holds no
 * state.
 */
using System;

namespace EvroTro.Droid.DependencyServices.alipayapi
{
    public class AlipayValue
    {
        public AlipayValue()
        {

        }
    }

    public class PayResult
    {
        private string resultStatus;
        private string result;
        private string memo;
        /// <summary>
        /// Null or empty input leaves all three fields null. Segments are matched by how they
        /// start, so one with a leading space or an unknown key is ignored, and a repeated key
        /// keeps its last value.
        /// </summary>
        public PayResult(string strResult)
        {
            if (string.IsNullOrEmpty(strResult))
            {
                return;
            }

            string[] resultParams = strResult.Split(';');
            foreach (string resultParam in resultParams)
            {
                if (resultParam.StartsWith("resultStatus="))
                {
                    this.resultStatus = getValue(resultParam, "resultStatus");
                }
                else if (resultParam.StartsWith("result="))
                {
                    this.result = getValue(resultParam, "result");
                }
                else if (resultParam.StartsWith("memo="))
                {
                    this.memo = getValue(resultParam, "memo");
                }
            }
        }

        /// <summary>
        /// Rebuilds the fields in key={value} form, and a null field appears as empty braces.
        /// </summary>
        public override string ToString()
        {
            return "resultStatus={" + resultStatus + "}; memo={" + memo
                    + "};result={" + result + "}";
        }

        /// <summary>
        /// Takes the text between the "key={" prefix and the last closing brace of the segment. For
        /// "memo={abc}", the prefix "memo={" has length 6 and the last "}" is at index 9, so
        /// Substring(6, 3) gives "abc".
        /// </summary>
        private string getValue(string content, string key)
        {
            string prefix = key + "={";
            int start = content.IndexOf(prefix) + prefix.Length;
            int end = content.LastIndexOf("}") - start;
            return content.Substring(start, end);
        }

        public string getResultStatus()
        {
            return resultStatus;
        }

        public string getMemo()
        {
            return memo;
        }

        public string getResult()
        {
            return result;
        }
    }
}
