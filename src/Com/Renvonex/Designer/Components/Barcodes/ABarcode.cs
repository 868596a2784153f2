/*
 * Holds the settings shared by barcode components on a label and defines how two barcodes compare.
 * BarcodeStyle accepts a symbology only when it is in the LinearStyles set, and DataSize accepts
 * only positive numbers. Each setter throws ArgumentException otherwise and keeps its old value.
 * Equals checks style, BlankWhenNull and Expression, then hands position and rotation to
 * AComponent.Equals. GetHashCode folds the same fields into one joined string, so barcodes that
 * compare equal hash alike.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Printing;
using Com.Renvonex.Designer.Plugins;
using LabelDesigner;

namespace Com.Renvonex.Designer.Components.Barcodes
{
    [Serializable()]
    [DefaultProperty("DataField")]
    public abstract partial class ABarcode : AComponent, IDynamicField
	{
        #region "setup properties"

        /// <summary>
        /// These constants identify the available barcode styles for the
        /// zebra thermal label printer series 6.17. Use them with the
        /// BarcodeStyle property.
        /// </summary>
        public enum ZebraBarcodeStyle
        {
            Aztec = 0,
            Code11 = 1,
            Interleaved2of5 = 2,
            Code39 = 3,
            Code49 = 4,
            PlanetCode = 5,
            PDF417 = 7,
            EAN_8 = 8,
            UPC_E = 9,
            Code93 = 10,
            CODABLOCK = 11,
            Code128 = 12,
            UPSMaxiCode = 13,
            EAN_13 = 14,
            Micro_PDF417 = 15,
            Industrial2of5 = 18,
            Standard2of5 = 19,
            ANSICodabar = 20,
            LOGMARS = 21,
            MSI = 22,
            Aztec2 = 24,
            Plessey = 25,
            QRCode = 26,
            GS1Databar = 27,
            UPC_EAN = 28,
            UPC_A = 30,
            DataMatrix = 33,
            PostNet = 35
        }

        /// <summary>
        /// Backing field for BarcodeStyle, written only through the setter's membership check.
        /// </summary>
        private ZebraBarcodeStyle barcodeStyle;
        /// <summary>
        /// Barcode style; currently, only Code128 is fully supported.
        /// </summary>
        [Category("Barcode")]
        [DefaultValue(ZebraBarcodeStyle.Code128)]
        [Description("This setting defines the barcode symbology. Currently, only Code128 is fully supported in the designer and server engine.")]
        public ZebraBarcodeStyle BarcodeStyle
        {
            get
            {
                return this.barcodeStyle;
            }
            set
            {
                // The check runs before the assignment, so a rejected style leaves barcodeStyle as
                // it was and the caller gets the exception.
                if (!LinearStyles.Contains(value))
                {
                    throw new ArgumentException("Only linear barcodes with vertical scan are currently supported");
                }
                this.barcodeStyle = value;
            }
        }

        /// <summary>
        /// Groovy-style expression to be placed in the <see cref="IDynamicField.Expression"/> field 
        /// after the printer API determines the value of <see cref="IDynamicField.DataField"/>.
        /// </summary>
        [Category("Data")]
        [Editor(typeof(ExpressionEditor), typeof(UITypeEditor))]
        [Description("Groovy-style expression to determine what data is displayed in this field.")]
        public string Expression { get; set; }

        private int dataSize;
        /// <summary>
        /// The size of the data being encoded; will affect rendering and printing in the future.
        /// </summary>
        [Category("Data")]
        [DefaultValue(20)]
        [Description("The estimated size of the data (in bytes or chars) that will be represented by this barcode. Currently, this will not affect the actual label output; it is simply to improve the Designer experience.")]
        public int DataSize
        {
            get
            {
                return dataSize;
            }
            set
            {
                // Zero counts as invalid: setting 0 or -5 throws, and 1 is the smallest size that
                // is stored.
                if (value <= 0)
                {
                    throw new ArgumentException("Data size must be greater than 0");
                }
                dataSize = value;
            }
        }

        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("When this setting is enabled, the element will be completely hidden when the value of the data field is empty/null.")]
        public bool BlankWhenNull { get; set; }
        #endregion

        /// <summary>
        /// Set of styles that the BarcodeStyle setter allows; only its Contains lookup is used
        /// here.
        /// </summary>
        private SortedSet<ZebraBarcodeStyle> LinearStyles;

        /// <summary>
        /// Chains to the one-argument constructor, passing null as the original.
        /// </summary>
        public ABarcode() : this(null)
        {
            
        }

        #region ICloneable implementation

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            ABarcode other = obj as ABarcode;
            if (other != null)
            {
                // Each mismatch returns false at once. DataSize is not among the compared fields,
                // so two barcodes that differ only in DataSize are equal.
                if (this.BarcodeStyle != other.BarcodeStyle) return false;
                if (this.BlankWhenNull != other.BlankWhenNull) return false;
                if (this.Expression != other.Expression) return false;

                // AComponent.Equals then compares Left, Top and Rotation.
                return base.Equals(obj);
            }
            else
            {
                return false;
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override int GetHashCode()
        {
            // With a base hash of 12345, style Code128, BlankWhenNull false and Expression "x",
            // the joined string is "12345;Code128;False;x". A null Expression joins as an empty
            // string. Every field used here is also checked by Equals, so equal barcodes give
            // equal hashes.
            return String.Join(";",
                    base.GetHashCode(),
                    BarcodeStyle,
                    BlankWhenNull,
                    Expression
                    ).GetHashCode();
        }
        #endregion
	}
}
