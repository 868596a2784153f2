using System;
using System.ComponentModel;
using System.Printing;
using Com.Renvonex.Designer.Plugins;

namespace Com.Renvonex.Designer.Components.Barcodes
{
    /// <summary>
    /// The controller (C#) representation of a Code128 barcode
    /// </summary>
    [Serializable()]
    public class CBarcodeCode128 : ALinearBarcode
    {

		public CBarcodeCode128() : this(null)
		{
            // The style is set after the copy-constructor chain has run, so it is validated
            // against LinearStyles at that point.
            this.BarcodeStyle = ZebraBarcodeStyle.Code128;
		}

		/// <summary>
		/// Copy constructor for an existing <see cref="CBarcodeCode128"/>
		/// </summary>
		/// <param name="orig">The original <see cref="CBarcodeCode128"/> element to be copied</param>
		protected CBarcodeCode128(CBarcodeCode128 orig) : base(orig)
		{

		}

		#region ICloneable Members

		public override object Clone()
		{
			return new CBarcodeCode128(this);
		}
		#endregion
	}
}
