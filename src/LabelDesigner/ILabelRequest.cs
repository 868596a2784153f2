using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Com.Renvonex.Designer.Components;
using Newtonsoft.Json.Linq;

namespace LabelDesigner
{
    /// <summary>
    /// A request to the label cloud service about one label, with optional template data.
    /// </summary>
    internal interface ILabelRequest
    {
        CLabel Label { get; }

        string Endpoint { get; }

        string Operation { get; }

        /// <summary>
        /// The template data sent with the label, or null.
        /// </summary>
        JObject Payload { get; }

        ILabelRequest WithPayload(JObject payload);
    }

    /// <summary>
    /// Gets the printable data of a label from the cloud service.
    /// </summary>
    internal interface ILabelDataClient : IDisposable
    {
        Task<string> GetLabelDataAsync(ILabelRequest request, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Gets a preview image of a label.
    /// </summary>
    internal interface IImageFetcher : IDisposable
    {
        Task<ImageResult> GetLabelImageAsync(ILabelRequest request, CancellationToken cancellationToken);
    }

    /// <summary>
    /// A preview image with the label data it was made from.
    /// </summary>
    internal class ImageResult
    {
        public ImageResult(string labelData, Image image)
        {
            LabelData = labelData;
            Image = image;
        }

        public string LabelData { get; }

        public Image Image { get; }
    }
}
