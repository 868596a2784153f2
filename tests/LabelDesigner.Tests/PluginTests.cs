/*
 * Tests the server client and the connection store against scripted replies. Reply builds the
 * moca-response envelope of status, message and optional body. TestServer hands each request to a
 * lambda that returns that text and records the requests, so the tests can read back the XML the
 * client sent. The tests cover login and command requests, the exception chosen for each status,
 * CommandResponse.Parse on typed columns, the saved connection file under a temporary
 * configuration directory, ServerConnection XML, and ordering of the ORM objects by key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using App;
using Com.Renvonex.Designer.Plugins.Moca.ORM;
using Xunit;

namespace LabelDesigner.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// The response argument goes in after the message unchanged. An empty one gives a reply
        /// with status and message only, which Parse reads with no ResponseData.
        /// </summary>
        private static string Reply(int status, string message, string response = "") =>
            "<moca-response><status>" + status + "</status><message>" + message + "</message>" + response + "</moca-response>";

        [Fact]
        public void ApiClientLogsInAndSendsParametersAsNamedValues()
        {
            // Requests whose body mentions login user get a session_key column holding key-1;
            // every other request gets one integer column n with value 3.
            using (var server = new TestServer((request, body, response) => body.Contains("login user")
                ? Reply(0, "", "<response><header><column name=\"session_key\" type=\"S\"/></header><data><row><field>key-1</field></row></data></response>")
                : Reply(0, "", "<response><header><column name=\"n\" type=\"I\"/></header><data><row><field>3</field></row></data></response>")))
            using (var client = new ApiClient(server.Url, false))
            {
                client.LoginAsync("scott", "tiger", CancellationToken.None).Wait();
                // Environment variables are added after login and travel on the command request
                // next to the session key.
                client.AddEnvironmentVariables(new Dictionary<string, string> { { "LOCALE_ID", "US_ENGLISH" } });
                // Parameters go as named context fields rather than into the query text, so the
                // quote in O'Brien arrives unchanged and the query keeps its @name placeholder.
                CommandResponse result = client.ExecuteCommandAsync("list things where name = @name", CancellationToken.None,
                    new SortedDictionary<string, object> { { "name", "O'Brien" }, { "qty", 5 } }).Result;

                Assert.Equal(3, result.ResponseData.Rows[0].Field<int>("n"));
                var requests = server.Requests.Select(r => { var d = new XmlDocument(); d.LoadXml(r.Body); return d; }).ToList();
                Assert.Equal("scott", requests[0].SelectSingleNode("//context/field[@name='usr_id']").InnerText);
                Assert.Equal("tiger", requests[0].SelectSingleNode("//context/field[@name='usr_pswd']").InnerText);
                XmlDocument command = requests[1];
                Assert.Equal("list things where name = @name", command.SelectSingleNode("//query").InnerText);
                Assert.Equal("O'Brien", command.SelectSingleNode("//context/field[@name='name']").InnerText);
                Assert.Equal("INTEGER", command.SelectSingleNode("//context/field[@name='qty']/@type").Value);
                // The session key from the login reply goes into the command's environment as
                // SESSION_KEY.
                Assert.Equal("key-1", command.SelectSingleNode("//environment/var[@name='SESSION_KEY']/@value").Value);
                Assert.Equal("US_ENGLISH", command.SelectSingleNode("//environment/var[@name='LOCALE_ID']/@value").Value);
            }
        }

        [Fact]
        public void FailingStatusesBecomeTheirExceptions()
        {
            // The server lambda reads status when each request arrives, so changing it between
            // calls scripts the next reply.
            int status = 523;
            using (var server = new TestServer((request, body, response) =>
            {
                if (status == 500) { response.StatusCode = 500; return "down"; }
                return Reply(status, "status " + status);
            }))
            using (var client = new ApiClient(server.Url, false))
            {
                // Wait wraps the failure in an AggregateException, so the test unwraps
                // InnerException. A failed login with status 523 becomes NumberedLabel, a
                // CodedException carrying that code.
                var login = Assert.Throws<AggregateException>(() => client.LoginAsync("scott", "wrong", CancellationToken.None).Wait()).InnerException;
                Assert.IsType<NumberedLabel>(login);
                Assert.Equal(523, ((CodedException)login).Code);

                status = ApiClient.NoRowsStatus;
                // The no rows status becomes NumberedNote instead of a plain error.
                Assert.IsType<NumberedNote>(Assert.Throws<AggregateException>(() => client.Execute("list nothing", null).Wait()).InnerException);

                status = 802;
                var error = Assert.Throws<AggregateException>(() => client.ExecuteViewAsync("LIST_X", CancellationToken.None, null).Wait()).InnerException;
                // Status 802 gives exactly CodedException, not a subclass, with the reply's
                // message text.
                Assert.Equal(typeof(CodedException), error.GetType());
                Assert.Equal("status 802", error.Message);

                status = 500;
                // An HTTP 500 with a body that is not XML still becomes a CodedException whose
                // Code is the HTTP status.
                Assert.Equal(500, ((CodedException)Assert.Throws<AggregateException>(() => client.Execute("list", null).Wait()).InnerException).Code);
            }
        }

        [Fact]
        public void ParseReadsTypedNullableRepeatedAndNestedColumns()
        {
            // A comma decimal separator on the machine does not change how numbers are read.
            var culture = Thread.CurrentThread.CurrentCulture;
            // The culture is switched only around Parse and restored right after, before the
            // asserts.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            CommandResponse response = CommandResponse.Parse(Reply(0, "ok",
                "<response><header><column name=\"id\" type=\"I\"/><column name=\"name\" type=\"S\" nullable=\"true\"/><column name=\"name\" type=\"S\"/>" +
                "<column name=\"flag\" type=\"O\"/><column name=\"when\" type=\"D\"/><column name=\"amount\" type=\"F\"/><column name=\"children\" type=\"R\"/></header>" +
                "<data><row><field>7</field><field isnull=\"true\"/><field>b</field><field>True</field><field>2001-02-03T04:05:06</field><field>1.5</field>" +
                "<field><resultset><header><column name=\"x\" type=\"S\"/></header><data><row><field>inner</field></row></data></resultset></field></row></data></response>"));
            Thread.CurrentThread.CurrentCulture = culture;

            Assert.False(response.HasError);
            Assert.Equal("ok", response.StatusMessage);
            DataTable table = response.ResponseData;
            // The second column named name becomes name0, so the duplicate gets the suffix 0
            // instead of failing.
            Assert.Equal(new[] { "id", "name", "name0", "flag", "when", "amount", "children" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            DataRow row = table.Rows[0];
            Assert.Equal(7, row["id"]);
            Assert.True(row.IsNull("name"));
            Assert.Equal("b", row["name0"]);
            // Only the exact text "true" is true.
            Assert.Equal(false, row["flag"]);
            // D parses the ISO 8601 text to a DateTime, and F gives 1.5 despite the comma culture.
            Assert.Equal(new DateTime(2001, 2, 3, 4, 5, 6), row["when"]);
            Assert.Equal(1.5, row["amount"]);
            // An R column holds a nested resultset parsed into its own DataTable.
            Assert.Equal("inner", ((DataTable)row["children"]).Rows[0]["x"]);

            // Status -1403 marks the response as an error; a reply with no response element leaves
            // ResponseData null.
            Assert.True(CommandResponse.Parse(Reply(-1403, "no rows")).HasError);
            Assert.Null(CommandResponse.Parse(Reply(0, "")).ResponseData);
        }

        [Fact]
        public void ConnectionsSurviveASaveWithTheirPasswordsEncrypted() => Ui.Run(() =>
        {
            // A fresh directory under temp is set as XDG_CONFIG_HOME so the saved connections land
            // there. The finally block removes it and clears the variable.
            string home = Path.Combine(Path.GetTempPath(), "connections-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            try
            {
                using (var form = new CredentialsForm())
                {
                    form.Show();
                    Assert.Empty(form.Connections);
                    ServerConnection connection = form.AddConnection();
                    // The private text boxes are filled through reflection, as a user would type
                    // into them after AddConnection.
                    Dialogs.Field<TextBox>(form, "nameTextBox").Text = "Test";
                    Dialogs.Field<TextBox>(form, "urlTextBox").Text = "https://moca.test/service";
                    Dialogs.Field<TextBox>(form, "userTextBox").Text = "scott";
                    Dialogs.Field<TextBox>(form, "passwordTextBox").Text = "tiger";
                    Dialogs.Field<CheckBox>(form, "certificateCheckBox").Checked = true;
                    // AddVariable opens a modal dialog, which the timer fills with a name and
                    // value and closes with OK. Disposing the timer afterwards stops the
                    // answering.
                    using (Dialogs.Answer(dialog =>
                    {
                        Dialogs.Field<ComboBox>(dialog, "variableNameComboBox").Text = "locale_id";
                        Dialogs.Field<TextBox>(dialog, "variableValueTextBox").Text = "US_ENGLISH";
                        dialog.DialogResult = DialogResult.OK;
                    }))
                    {
                        Dialogs.Call(form, "AddVariable");
                    }
                    Assert.True(form.Save());
                }

                string saved = Directory.GetFiles(home, "*.xml", SearchOption.AllDirectories).Single();
                // The password is not stored as plain text, yet LoadEntries gives it back as
                // tiger.
                Assert.DoesNotContain("tiger", File.ReadAllText(saved));
                ServerConnection read = CredentialsForm.LoadEntries().Single();
                Assert.Equal("Test", read.Name);
                Assert.Equal("https://moca.test/service", read.URL);
                Assert.Equal("scott", read.UserId);
                Assert.Equal("tiger", read.Password);
                Assert.True(read.SuppressCertificateValidation);
                // The name typed as locale_id is stored and read back as LOCALE_ID.
                Assert.Equal("US_ENGLISH", read.EnvironmentVariables["LOCALE_ID"]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
                if (Directory.Exists(home)) Directory.Delete(home, true);
            }
        });

        [Fact]
        public void ServerConnectionXmlKeepsOptionalPartsOut()
        {
            var document = new XmlDocument();
            // An empty password and an unset certificate flag leave their elements out of the XML.
            var plain = new ServerConnection { Name = "plain", URL = "moca://host", UserId = "u", Password = "" };
            XmlNode node = plain.ToXmlNode(document);
            Assert.Null(node.SelectSingleNode("password"));
            Assert.Null(node.SelectSingleNode("suppressCertificateValidation"));
            ServerConnection read = ServerConnection.FromXmlNode(node);
            // The empty password reads back as null, and the two connections still compare equal.
            Assert.Null(read.Password);
            Assert.Equal(plain, read);
            // The same name with a different URL compares as 0, so URL plays no part in the
            // ordering.
            Assert.Equal(0, new ServerConnection { Name = "plain", URL = "other" }.CompareTo(read));
        }

        [Fact]
        public void ORMObjectsOrderByTheirKeys()
        {
            // Two formats share the key a.lfd;PICK; SortedSet keeps the first one added and
            // ignores the second.
            var formats = new SortedSet<DocumentLabelFormat>
            {
                new DocumentLabelFormat { LabelFormat = "b.lfd", DocumentType = "PICK" },
                new DocumentLabelFormat { LabelFormat = "a.lfd", DocumentType = "SHIP" },
                new DocumentLabelFormat { LabelFormat = "a.lfd", DocumentType = "PICK", Description = "same key" },
                new DocumentLabelFormat { LabelFormat = "a.lfd", DocumentType = "PICK" }
            };
            Assert.Equal(new[] { "a.lfd;PICK", "a.lfd;SHIP", "b.lfd;PICK" }, formats.Select(f => f.Key));
            // ToString shows the label format followed by the description in brackets.
            Assert.Equal("a.lfd [same key]", formats.First().ToString());
            Assert.Throws<InvalidOperationException>(() => formats.First().Key = "x");

            var types = new SortedSet<DocumentTypeDefinition> { new DocumentTypeDefinition { DocumentTypeId = "SHIP" }, new DocumentTypeDefinition { DocumentTypeId = "PICK" } };
            Assert.Equal(new[] { "PICK", "SHIP" }, types.Select(t => t.Key));

            var arguments = new SortedSet<ArgumentDefinition> { new ArgumentDefinition { ArgumentName = "QTY" }, new ArgumentDefinition { ArgumentName = "LOT", ArgumentRequired = true } };
            Assert.Equal(new[] { "LOT", "QTY" }, arguments.Select(a => a.ArgumentName));
            // A non-null argument compares greater than null.
            Assert.Equal(1, arguments.First().CompareTo(null));
        }
    }
}
