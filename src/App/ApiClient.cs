/*
 * Sends MOCA commands over HTTP and turns each reply into a CommandResponse or an exception. Every
 * command path ends in SendAsync, which posts the XML that BuildRequest writes and parses the
 * body. ExecuteCommandAsync and its overloads pass that result through ThrowOnError, while
 * LoginAsync checks it itself and keeps the session key. BuildRequest reads shared state on every
 * call: the environment dictionary and SessionKey. So AddEnvironmentVariables and the login must
 * run before the commands that depend on them. One HttpClient serves all requests until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using LabelDesigner;

namespace App
{
    /// <summary>
    /// MOCA client over HTTP. Each request is a moca-request document posted to the server URL:
    /// the environment (with the session key once logged in), the command text as query, and the
    /// parameters as named, typed fields of the context, never pasted into the command. The reply
    /// is read with CommandResponse.Parse; a non-zero status throws.
    /// </summary>
    class ApiClient : IDisposable
    {
        /// <summary>
        /// Status of a command that found no rows.
        /// </summary>
        public const int NoRowsStatus = 510;

        const string LoginCommand = "login user where usr_id = @usr_id and usr_pswd = @usr_pswd";

        readonly string url;
        readonly HttpClient client;
        /// <summary>
        /// Sorted by key, so the var elements come out in key order; a later
        /// AddEnvironmentVariables call overwrites values for equal keys.
        /// </summary>
        readonly IDictionary<string, string> environment = new SortedDictionary<string, string>();

        public ApiClient(string url, bool suppressCertificateValidation) {
            this.url = url;
            var handler = new HttpClientHandler();
            // Certificate checks are skipped only when the connection asks for it.
            if (suppressCertificateValidation) {
                handler.ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true;
            }
            // A request that runs longer than Program.RequestTimeout ends with an exception from
            // HttpClient, not with a CommandResponse.
            client = new HttpClient(handler) { Timeout = Program.RequestTimeout };
        }

        /// <summary>
        /// The session key from the login, sent with every later request.
        /// </summary>
        public string SessionKey { get; private set; }

        /// <summary>
        /// Logs in; a refused login throws NumberedLabel.
        /// </summary>
        public async Task<CommandResponse> LoginAsync(string userId, string password, CancellationToken cancellationToken) {
            var parameters = new Dictionary<string, object> { { "usr_id", userId }, { "usr_pswd", password } };
            // Goes to SendAsync directly instead of through ThrowOnError, so an error status on
            // login surfaces as NumberedLabel rather than CodedException or NumberedNote.
            CommandResponse response = await SendAsync(LoginCommand, parameters, cancellationToken).ConfigureAwait(false);
            if (response.HasError) {
                throw new NumberedLabel(response.StatusCode, response.StatusMessage);
            }
            // The key is taken only from a first row with a session_key column; otherwise
            // SessionKey keeps its previous value, null before any login has set it.
            if (response.ResponseData != null && response.ResponseData.Rows.Count > 0 && response.ResponseData.Columns.Contains("session_key")) {
                // A DBNull value converts to an empty string here, and BuildRequest sends that
                // empty key because it is not null.
                SessionKey = Convert.ToString(response.ResponseData.Rows[0]["session_key"], CultureInfo.InvariantCulture);
            }
            return response;
        }

        /// <summary>
        /// Variables are only added or overwritten, never removed; a null dictionary leaves the
        /// environment as it is.
        /// </summary>
        public void AddEnvironmentVariables(IDictionary<string, string> variables) {
            if (variables == null) {
                return;
            }
            foreach (var variable in variables) {
                environment[variable.Key] = variable.Value;
            }
        }

        public Task<CommandResponse> ExecuteCommandAsync(string command, IDictionary<string, object> parameters) {
            return ExecuteCommandAsync(command, CancellationToken.None, parameters);
        }

        public async Task<CommandResponse> ExecuteCommandAsync(string command, CancellationToken cancellationToken, IDictionary<string, object> parameters) {
            return ThrowOnError(await SendAsync(command, parameters, cancellationToken).ConfigureAwait(false));
        }

        /// <summary>
        /// Runs a server view, a named command, the same way as a command.
        /// </summary>
        public Task<CommandResponse> ExecuteViewAsync(string view, CancellationToken cancellationToken, IDictionary<string, object> parameters) {
            return ExecuteCommandAsync(view, cancellationToken, parameters);
        }

        /// <summary>
        /// Same as the two-argument ExecuteCommandAsync: no cancellation, and errors are thrown by
        /// ThrowOnError.
        /// </summary>
        public Task<CommandResponse> Execute(string command, IDictionary<string, object> parameters) {
            return ExecuteCommandAsync(command, CancellationToken.None, parameters);
        }

        /// <summary>
        /// "No rows" throws NumberedNote, any other non-zero status CodedException.
        /// </summary>
        static CommandResponse ThrowOnError(CommandResponse response) {
            // Status 510 is tested before HasError, so an empty result always becomes
            // NumberedNote, which callers can catch apart from real failures.
            if (response.StatusCode == NoRowsStatus) {
                throw new NumberedNote(response.StatusCode, response.StatusMessage);
            }
            if (response.HasError) {
                throw new CodedException(response.StatusCode, response.StatusMessage);
            }
            return response;
        }

        async Task<CommandResponse> SendAsync(string command, IDictionary<string, object> parameters, CancellationToken cancellationToken) {
            using (var content = new XmlContent(BuildRequest(command, parameters)))
            using (var response = await client.PostAsync(url, content, cancellationToken).ConfigureAwait(false)) {
                // For a non-success HTTP status the body is read but not used; the HTTP code and
                // reason phrase become the CodedException.
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) {
                    throw new CodedException((int)response.StatusCode, response.ReasonPhrase);
                }
                return CommandResponse.Parse(body);
            }
        }

        internal XmlDocument BuildRequest(string command, IDictionary<string, object> parameters) {
            var document = new XmlDocument();
            var root = document.CreateElement("moca-request");
            root.SetAttribute("autocommit", "True");
            document.AppendChild(root);

            var environmentElement = document.CreateElement("environment");
            // Copies the environment so SESSION_KEY is never stored in the shared dictionary. It
            // also replaces any user variable of that name, for this request only. Example:
            // environment {WH_ID=W1} with key "abc" writes SESSION_KEY=abc, then WH_ID=W1.
            var variables = new SortedDictionary<string, string>(environment);
            if (SessionKey != null) {
                variables["SESSION_KEY"] = SessionKey;
            }
            foreach (var variable in variables) {
                var variableElement = document.CreateElement("var");
                variableElement.SetAttribute("name", variable.Key);
                variableElement.SetAttribute("value", variable.Value);
                environmentElement.AppendChild(variableElement);
            }
            root.AppendChild(environmentElement);

            var query = document.CreateElement("query");
            // InnerText escapes characters such as < and &, so the command text reaches the server
            // unchanged inside the XML.
            query.InnerText = command;
            root.AppendChild(query);

            // With null or empty parameters the request has no context element at all.
            if (parameters != null && parameters.Count > 0) {
                var context = document.CreateElement("context");
                foreach (var parameter in parameters) {
                    var field = document.CreateElement("field");
                    field.SetAttribute("name", parameter.Key);
                    field.SetAttribute("type", TypeName(parameter.Value));
                    // A null value gets type STRING from TypeName, an isnull attribute and no
                    // text. ("qty", 5) gives type INTEGER with text 5, and 1.5 is written as 1.5
                    // in every culture.
                    if (parameter.Value == null) {
                        field.SetAttribute("isnull", "true");
                    } else {
                        field.InnerText = Convert.ToString(parameter.Value, CultureInfo.InvariantCulture);
                    }
                    context.AppendChild(field);
                }
                root.AppendChild(context);
            }
            return document;
        }

        /// <summary>
        /// Matching is by exact runtime type: short, byte, DateTime and strings all fall to STRING.
        /// </summary>
        static string TypeName(object value) {
            switch (value) {
                case int _:
                case long _:
                    return "INTEGER";
                case double _:
                case float _:
                case decimal _:
                    return "FLOAT";
                case bool _:
                    return "BOOLEAN";
                default:
                    return "STRING";
            }
        }

        /// <summary>
        /// Disposing the HttpClient also disposes the handler it was created with, because it was
        /// built with the single-argument constructor.
        /// </summary>
        public void Dispose() {
            client.Dispose();
        }
    }
}
