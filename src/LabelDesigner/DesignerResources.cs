using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace LabelDesigner
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[DebuggerNonUserCode]
	internal class DesignerResources
	{
		private static ResourceManager resourceManager;

		private static CultureInfo resourceCulture;

		internal DesignerResources()
		{
		}

		/// <summary>
		/// Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (DesignerResources.resourceManager == null)
				{
					DesignerResources.resourceManager = new ResourceManager(StringTable.DecodeString(2015), typeof(DesignerResources).Assembly);
				}
				return DesignerResources.resourceManager;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return DesignerResources.resourceCulture;
			}
			set
			{
				DesignerResources.resourceCulture = value;
			}
		}

		internal static Bitmap Add_grey_16x
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2086), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_ansi_codabar
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2111), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_code11
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2152), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_code128
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2181), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_code39
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2212), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_code93
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2241), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_ean13
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2270), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_ean8
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2297), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_industrial2of5
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2322), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_interleaved2of5
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2367), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_logmars
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2414), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_msi
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2445), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_plessey
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2468), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_postnet
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2499), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_standard2of5
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2530), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_upc_a
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2571), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_upc_e
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2598), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap barcode_upc_ean
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2625), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap Checkmark_16x
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2656), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap Close
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2683), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap Cloud_16x
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2694), DesignerResources.resourceCulture);
			}
		}

		internal static Icon document
		{
			get
			{
				return (Icon)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2713), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap icon_copy
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2730), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap icon_cut
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2749), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap icon_paste
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2766), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap ImagePreviewSpinner
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2787), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap labelzoom_mark
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2826), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap RegularExpression
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2855), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap sidebar
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2890), DesignerResources.resourceCulture);
			}
		}

		internal static Bitmap Subtract_16x
		{
			get
			{
				return (Bitmap)DesignerResources.ResourceManager.GetObject(StringTable.DecodeString(2905), DesignerResources.resourceCulture);
			}
		}

		internal static string wms_hardware_store_shipping_1
		{
			get
			{
				return DesignerResources.ResourceManager.GetString(StringTable.DecodeString(2930), DesignerResources.resourceCulture);
			}
		}
	}
}
