/*
 * Builds the branding images and picks a skin color for each product code. BuildLogoImage draws a
 * 64 by 74 icon onto a copy of the given image. LoadProductImage loads an image from a caption,
 * and when the caption holds a given resource string it first writes the upper-cased product code
 * and that product's color into it. Each keeps its first result in a static field and returns it
 * on every later call, whatever the arguments.
 */
using System;
using System.Text;
using System.Drawing;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Controls;
using App.Resources;

namespace App.Branding
{
	class ProductLogo
	{
		#region Fields
		/// <summary>
		/// Neither cache is reset here, so a later icon name, caption or product has no effect once
		/// the first result is stored.
		/// </summary>
		static Image logoImage = null;
		static Image productImage = null;
		#endregion

		#region Methods

		public static Image BuildLogoImage(Image image, string iconName)
		{
			if (logoImage != null)
				return logoImage;
			
			// Drawing goes onto a copy, so the caller's image is left untouched. The resolution is
			// set before drawing because DrawImage at a Point sizes the icon by DPI.
			logoImage = new Bitmap(image);
			((Bitmap)logoImage).SetResolution(96, 96);

			// Update image to icon
			Graphics g = Graphics.FromImage(logoImage);
			g.DrawImage(XamlImage.Load(iconName, 64, 74, false), new Point(5, 24));
			g.Dispose();

			return logoImage;

		}

		public static Image LoadProductImage(Devart.Shell.IProductInfo product, string caption)
		{
			if (productImage != null)
				return productImage;
			
			if (caption.IndexOf(StringResources.KxbTJueZIR(16628), StringComparison.InvariantCulture) >= 0)
			{
				// Upper-cased without the current culture, so a culture such as Turkish does not
				// change the code's letters, and GetColorByName still matches it.
				string productCode = product.GetString(ProductInfoString.ProductCode).ToUpperInvariant();
				System.Text.StringBuilder replacedCaption = new System.Text.StringBuilder(caption);
				
				// Replacing product code
				replacedCaption.Replace(StringResources.KxbTJueZIR(16628), productCode);
				
				// Replacing product color
				Color color = GetColorByName(productCode);
				// The color is written as its alpha, red, green and blue parts, in that order,
				// through the format resource string.
				replacedCaption.Replace(StringResources.KxbTJueZIR(16642), String.Format(StringResources.KxbTJueZIR(16652), color.A, color.R, color.G, color.B));
				
				// reasigning
				caption = replacedCaption.ToString();
			}

			productImage = XamlImage.Load(caption, true);

			return productImage;

		}
		public static Color GetProductColor(Devart.Shell.IProductInfo product)
		{
			return GetColorByName(product.GetString(ProductInfoString.ProductCode));
		}

		/// <summary>
		/// Matching ignores case, so a code that was not upper-cased still matches. Null or empty
		/// gives Magenta, and any code that matches none of the three gives Red.
		/// </summary>
		public static Color GetColorByName(string brand)
		{
			if (string.IsNullOrEmpty(brand))
			{
				return ServiceManager.VisualStyle.GetColor(SkinColors.Magenta);
			}
			else if (brand.Equals(StringResources.KxbTJueZIR(16706), StringComparison.InvariantCultureIgnoreCase))
			{
				return ServiceManager.VisualStyle.GetColor(SkinColors.Yellow);
			}
			else if (brand.Equals(StringResources.KxbTJueZIR(1824), StringComparison.InvariantCultureIgnoreCase))
			{
				return ServiceManager.VisualStyle.GetColor(SkinColors.Magenta);
			}
			else if (brand.Equals(StringResources.KxbTJueZIR(16716), StringComparison.InvariantCultureIgnoreCase))
			{
				return ServiceManager.VisualStyle.GetColor(SkinColors.Cyan);
			}
			return ServiceManager.VisualStyle.GetColor(SkinColors.Red);
		}
		#endregion
	}
}
