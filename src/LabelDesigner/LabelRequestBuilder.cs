/*
 * Wraps a CLabel as an ILabelRequest with a fixed endpoint and an empty operation. WithPayload
 * stores a JSON payload and returns the same instance, so calls can be chained; Payload stays null
 * until it is set.
 */
using Com.Renvonex.Designer.Components;
using Newtonsoft.Json.Linq;

namespace LabelDesigner
{
    internal class LabelRequestBuilder : ILabelRequest
    {
        private readonly CLabel label;
        private JObject payload;

        public LabelRequestBuilder(CLabel label)
        {
            this.label = label;
        }

        public ILabelRequest WithPayload(JObject payload)
        {
            this.payload = payload;
            return this;
        }

        public string Endpoint => "renvoNex/";

        public string Operation => "";

        public CLabel Label => this.label;

        public JObject Payload => this.payload;
    }
}
