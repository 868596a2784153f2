using System;
using System.Drawing;
using System.Linq;
using System.Printing;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Components.Barcodes;
using Com.Renvonex.Designer.Plugins;
using Com.Renvonex.Designer.Xml;
using Xunit;

namespace LabelDesigner.Tests
{
    public class ModelTests
    {
        internal static CLabel LabelWithEveryComponent()
        {
            var label = new CLabel(4, 6, 0, 0, 0, 0, PageOrientation.Portrait) { LabelName = "every", DataCommand = "list things where id = @id", LabelID = Guid.NewGuid() };
            label.MainContainer.AddControl(new CStaticText { Text = "Hello", Location = new Point(10, 10) });
            label.MainContainer.AddControl(new CVariableText { Expression = "@name", Location = new Point(10, 40) });
            label.MainContainer.AddControl(new CVariableTextBlock { Expression = "@block", Location = new Point(10, 70), Rotation = FieldRotation.ROTATED_90_DEGREES });
            label.MainContainer.AddControl(new CAddressBlock { AddressIdField = "adr_id", Location = new Point(10, 100) });
            label.MainContainer.AddControl(new CBarcodeCode128 { Expression = "@code", Location = new Point(10, 200) });
            label.MainContainer.AddControl(new CLine { Location = new Point(5, 320), Length = 300 });
            label.MainContainer.AddControl(new CRectangle { Location = new Point(200, 330), Width = 50, Height = 40 });
            label.MainContainer.AddControl(new CImage { Location = new Point(250, 400) });
            return label;
        }

        [Fact]
        public void LabelRendersAndClonesEqual()
        {
            CLabel label = LabelWithEveryComponent();
            using (var bitmap = new Bitmap(label.RenderedWidth, label.RenderedHeight))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                label.Render(graphics, Point.Empty);
            }
            var clone = (CLabel)label.Clone();
            Assert.Equal(label, clone);
            Assert.Equal(8, clone.GetControls().Count);
            Assert.NotSame(label.GetControls()[0], clone.GetControls()[0]);
        }

        [Fact]
        public void SavedLabelReadsBackEqual()
        {
            var label = new CLabel(4, 6, 0, 0, 0, 0, PageOrientation.Landscape) { LabelName = "round", DataCommand = "publish data", Description = "d", UOM = CLabel.UomType.Millimeters };
            label.Margin = new System.Windows.Forms.Padding(1, 2, 3, 4);
            label.MainContainer.AddControl(new CRectangle { Location = new Point(20, 30), Width = 50, Height = 40, Thickness = 3 });
            label.MainContainer.AddControl(new CLine { Location = new Point(5, 10), Length = 300, Orientation = System.Windows.Forms.Orientation.Vertical });
            label.MainContainer.AddControl(new CBarcodeCode128 { Expression = "@code", Location = new Point(10, 200), Rotation = FieldRotation.INVERTED_180_DEGREES, DataSize = 12 });

            string xml = new LabelSerializer().Serialize(label);
            CLabel read = new LabelDeserializer().Deserialize(xml);

            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", xml);
            Assert.Equal(label.Margin, read.Margin);
            Assert.Equal(label.UOM, read.UOM);
            // Written sorted top to bottom: the line at y 10 comes first.
            Assert.IsType<CLine>(read.GetControls()[0]);
            Assert.Equal(new[] { "CLine", "CRectangle", "CBarcodeCode128" }, read.GetControls().Select(c => c.GetType().Name));
            var reordered = (CLabel)label.Clone();
            reordered.MainContainer.Elements.Clear();
            foreach (var component in read.GetControls()) reordered.MainContainer.AddControl((ILabelComponent)label.GetControls().First(c => c.Equals(component)));
            Assert.Equal(reordered, read);
        }
    }
}
