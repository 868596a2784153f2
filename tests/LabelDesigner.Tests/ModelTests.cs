/*
 * Builds labels in memory and checks the component model: rendering, cloning and equality, the XML
 * round trip through LabelSerializer and LabelDeserializer, how rotation, barcode style and text
 * attributes are read, and how sizes follow the properties they are tied to.
 * LabelWithEveryComponent is shared with the export tests, which pin its ZPL output. Read wraps
 * bare component elements in a 400 by 600 label, so each test can feed the deserializer small
 * fragments.
 */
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
        /// <summary>
        /// Holds one of each of the eight component types on a 4 by 6 portrait label, the count the
        /// clone test checks.
        /// </summary>
        internal static CLabel LabelWithEveryComponent()
        {
            var label = new CLabel(4, 6, 0, 0, 0, 0, PageOrientation.Portrait) { LabelName = "every", DataCommand = "list things where id = @id", LabelID = Guid.NewGuid() };
            label.MainContainer.AddControl(new CStaticText { Text = "Hello", Location = new Point(10, 10) });
            label.MainContainer.AddControl(new CVariableText { Expression = "@name", Location = new Point(10, 40), AutoSize = false });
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
            // Rendering first shows that Render can draw every component type onto a bitmap of the
            // label's rendered size without throwing.
            using (var bitmap = new Bitmap(label.RenderedWidth, label.RenderedHeight))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                label.Render(graphics, Point.Empty);
            }
            // These are set before cloning and compared one by one below, so the clone is checked
            // to carry each of them.
            label.Margin = new System.Windows.Forms.Padding(1, 2, 3, 4);
            label.UOM = CLabel.UomType.Millimeters;
            label.Description = "d";
            var clone = (CLabel)label.Clone();
            Assert.Equal(label, clone);
            // Finding the clone in a hash set of the original checks that GetHashCode agrees with
            // Equals.
            Assert.Contains(clone, new System.Collections.Generic.HashSet<CLabel> { label });
            Assert.Equal(new object[] { label.Margin, label.UOM, label.Description }, new object[] { clone.Margin, clone.UOM, clone.Description });
            Assert.Equal(8, clone.GetControls().Count);
            // The first components differ by reference, so cloning copies components rather than
            // sharing them.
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
            // The clone's container is refilled with the original components in the order they
            // were read back, each found by Equals, so the whole-label comparison lines up
            // component for component.
            var reordered = (CLabel)label.Clone();
            reordered.MainContainer.Elements.Clear();
            foreach (var component in read.GetControls()) reordered.MainContainer.AddControl((ILabelComponent)label.GetControls().First(c => c.Equals(component)));
            Assert.Equal(reordered, read);
        }
    
        private static CLabel Read(string components)
        {
            return new LabelDeserializer().Deserialize("<label width=\"400\" height=\"600\">" + components + "</label>");
        }

        [Fact]
        public void RotationReadsAsOneOfTheFourAngles()
        {
            CLabel label = Read("<rectangle rotation=\"-90\"/><rectangle rotation=\"-270\"/><rectangle rotation=\"180\"/><rectangle rotation=\"45\"/><rectangle/>");
            // -90 reads as 270 and -270 as 90; 45 falls back to NORMAL, and a missing attribute
            // falls back to ROTATION_0_DEGREES.
            Assert.Equal(new[] { FieldRotation.BOTTOM_UP_270_DEGREES, FieldRotation.ROTATED_90_DEGREES, FieldRotation.INVERTED_180_DEGREES, FieldRotation.NORMAL, FieldRotation.ROTATION_0_DEGREES },
                label.GetControls().Cast<AComponent>().Select(c => c.Rotation).ToArray());
            string xml = new LabelSerializer().Serialize(label);
            Assert.Contains("rotation=\"270\"", xml);
            // Splitting on the attribute name yields one more piece than there are matches, so the
            // two unrotated rectangles carry no rotation attribute.
            Assert.Equal(3, xml.Split(new[] { "rotation=" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void OnlyLinearBarcodeStylesAreAccepted()
        {
            var barcode = new CBarcodeCode128();
            // Setting a two-dimensional style on a Code 128 component throws, while a linear style
            // such as EAN_13 is kept, also across Clone.
            Assert.Throws<ArgumentException>(() => barcode.BarcodeStyle = ABarcode.ZebraBarcodeStyle.QRCode);
            barcode.BarcodeStyle = ABarcode.ZebraBarcodeStyle.EAN_13;
            Assert.Equal(ABarcode.ZebraBarcodeStyle.EAN_13, ((ABarcode)barcode.Clone()).BarcodeStyle);
            Assert.Throws<ArgumentException>(() => barcode.DataSize = 0);

            // A file with a style that is no longer supported loads as Code 128.
            var read = (ABarcode)Read("<barcode barcodeStyle=\"QRCode\" dataSize=\"8\">@id</barcode>").GetControls().Single();
            Assert.Equal(ABarcode.ZebraBarcodeStyle.Code128, read.BarcodeStyle);
            // The fallback to Code 128 keeps the other attributes read from the element, here
            // dataSize.
            Assert.Equal(8, read.DataSize);
        }

        [Fact]
        public void SizesFollowTheirComponents()
        {
            // 4.567 units at 100 per unit give 456.7, stored as 456, so the fraction is dropped
            // rather than rounded.
            Assert.Equal(456, new CLabel(4.567f, 6, 0, 0, 0, 0, PageOrientation.Portrait).Width);
            Assert.Throws<NotSupportedException>(() => new CStaticText().Width = 5);

            var line = new CLine { Length = 100, Thickness = 2 };
            line.Width = 150;
            line.Height = 4;
            // On a line, Width and Height can be set directly and read back as set, even with
            // Length and Thickness given first.
            Assert.Equal(new Size(150, 4), new Size(line.Width, line.Height));

            var image = new CImage();
            // The default image is 32 wide, the 64 dot placeholder at half scale; setting Width to
            // 64 moves the scaling to 1.0.
            Assert.Equal(32, image.Width);
            image.Width = 64;
            Assert.Equal(1.0f, image.HorizontalScaling);

            var block = new CVariableTextBlock { Width = 50, Height = 20, Rotation = FieldRotation.ROTATED_90_DEGREES };
            // A 50 by 20 block rotated 90 degrees renders 60 wide and 150 high, not its width and
            // height swapped.
            Assert.Equal(new Size(60, 150), new Size(block.RenderedWidth, block.RenderedHeight));
        }

        [Fact]
        public void VariableTextWithASizeReadsAsABlock()
        {
            var read = Read("<variableText autoSize=\"true\" font=\"ZEBRA_A\">@a</variableText>" +
                "<variableText x=\"5\" y=\"9\" font=\"ZEBRA_B\" width=\"120\" height=\"40\" alignment=\"Center\" autoSize=\"false\">@b</variableText>").GetControls();

            // Without a size the element stays a CVariableText. With width and height it becomes a
            // CVariableTextBlock that keeps its size, alignment, location, expression and autoSize
            // flag.
            var text = Assert.IsType<CVariableText>(read[0]);
            Assert.Equal(AFontComponent.ZebraFont.ZEBRA_A, text.FontName);
            var block = Assert.IsType<CVariableTextBlock>(read[1]);
            Assert.Equal(new Size(120, 40), block.Size);
            Assert.Equal(System.Windows.Forms.HorizontalAlignment.Center, block.HorizontalAlignment);
            Assert.Equal(new Point(5, 9), block.Location);
            Assert.Equal("@b", block.Expression);
            Assert.False(block.AutoSize);
        }
    }
}
