/*
 * Base class for remote clients that provides a static text normalizer, a helper that builds
 * URL-encoded form bodies, and the standard dispose pattern, which here only records that disposal
 * has happened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LabelDesigner
{
    internal abstract class RemoteClientBase : IDisposable
    {
        protected RemoteClientBase()
        {
            
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        internal static string NormalizeText(string text)
        {
            StringBuilder sb = new StringBuilder();
            // This runs over the whole text before it is split, so "/abc/p/t" followed by one or
            // two digits becomes "//A" even when the match spans what later becomes a line
            // boundary.
            text = Regex.Replace(text, @"\/abc\/p\/t\d{1,2}", "//A");
            foreach (string v in text.Split('\n'))
            {
                // On each line, "/abc/" followed by 24 lowercase hex digits and "/" is replaced
                // with "/A/". The lines are then joined with no separator, so newline characters
                // are dropped: "x\ny" becomes "xy".
                sb.Append(Regex.Replace(v, @"\/abc\/[0-9a-f]{24}\/", "/A/"));
            }
            return sb.ToString();
        }

        protected static StringContent BuildFormContent(IDictionary<string, string> fields)
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, string> field in fields)
            {
                // Pairs are joined with "&", and each key and value is URL-encoded, so a field a
                // with value "b c" becomes "a=b+c".
                if (builder.Length > 0) builder.Append("&");
                builder.Append(WebUtility.UrlEncode(field.Key))
                    .Append("=")
                    .Append(WebUtility.UrlEncode(field.Value));
            }
            return new StringContent(builder.ToString(),
                Encoding.UTF8, "application/x-www-form-urlencoded");
        }

        #region 代码实现IDispose
        private bool disposed;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls harmless; nothing is released beyond setting
            // it.
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
