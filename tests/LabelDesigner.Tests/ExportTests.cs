/*
 * Exports labels through ZplExportHelper.LabelToZpl and checks the ZPL text piece by piece: the
 * header's size and orientation, one field per component, and the rotation letters. Positions show
 * model units scaled by 2.03 into dots and rounded, so (10, 10) becomes ^FO20,20 and 320 becomes
 * 650.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Printing;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Components.Barcodes;
using Com.Renvonex.Designer.Plugins;
using Xunit;

namespace LabelDesigner.Tests
{
    public class ExportTests
    {
        [Fact]
        public void LabelWithEveryComponentBecomesZpl()
        {
            string zpl = new ZplExportHelper().LabelToZpl(ModelTests.LabelWithEveryComponent(), new List<string> { "" });

            // A 4 by 6 label gives width 812 and length 1218 dots, which is 203 per unit.
            Assert.StartsWith("^XA\n^PW812\n^LL1218\n^PON\n", zpl);
            Assert.EndsWith("^XZ\n", zpl);
            Assert.Contains("^FO20,20^A0N,28,28^FDHello^FS\n", zpl);
            Assert.Contains("^FO20,81^A0N,28,28^FD@name^FS\n", zpl);
            Assert.Contains("^FO20,142^A0R,28,28^FB41,", zpl);
            Assert.Contains("^FO20,203^A0N,28,28^FB365,3,0,L^FD[adr_id]^FS\n", zpl);
            Assert.Contains("^FO20,406^BY3^BCN,203,Y,N^FD@code^FS\n", zpl);
            Assert.Contains("^FO10,650^GB609,4,4^FS\n", zpl);
            // The 50 by 40 rectangle comes to 101.5 by 81.2 dots, written as 102 and 81.
            Assert.Contains("^FO406,670^GB102,81,4^FS\n", zpl);
            // The 64 dot placeholder at half scale prints 65 dots wide: 9 bytes a row, 65 rows.
            Assert.Contains("^FO508,812^GFA,585,585,9,", zpl);
        }

        [Fact]
        public void RotationLettersAndBoxes()
        {
            Assert.Equal('N', ZplExportHelper.RotationLetter(FieldRotation.ROTATION_0_DEGREES));
            Assert.Equal('R', ZplExportHelper.RotationLetter(FieldRotation.ROTATED_90_DEGREES));
            Assert.Equal('I', ZplExportHelper.RotationLetter(FieldRotation.INVERTED_180_DEGREES));
            Assert.Equal('B', ZplExportHelper.RotationLetter(FieldRotation.BOTTOM_UP_270_DEGREES));

            var label = new CLabel(2, 1, 0, 0, 0, 0, PageOrientation.ReversePortrait);
            label.MainContainer.AddControl(new CLine { Orientation = System.Windows.Forms.Orientation.Vertical, Length = 50, Thickness = 1 });
            label.MainContainer.AddControl(new CBarcodeCode128 { Expression = "x", Height = 50, BarcodeSize = ALinearBarcode.ZebraBarcodeSize.Smallest, HumanReadableEnabled = false, HumanReadablePosition = ALinearBarcode.HumanReadableStyle.Above, Rotation = FieldRotation.BOTTOM_UP_270_DEGREES });
            string zpl = new ZplExportHelper().LabelToZpl(label, new List<string>());

            // A 2 by 1 label in reverse portrait gives 406 by 203 and the inverted ^POI.
            Assert.Contains("^PW406\n^LL203\n^POI\n", zpl);
            Assert.Contains("^FO0,0^GB2,102,2^FS", zpl);
            // Smallest size gives ^BY1. After the B rotation letter, the disabled human readable
            // line gives N and the Above position gives Y.
            Assert.Contains("^BY1^BCB,102,N,Y^FDx^FS", zpl);
        }
    }
}
