using System.Drawing;
using System.Globalization;
using Devart.Shell;
using App.Branding;
using Xunit;

namespace App.Tests
{
	// Both images are cached for the process, so each is built, and asked for again, in one test.
	public class ProductLogoTests
	{
		[Fact]
		public void BuildLogoImageDrawsTheIconOnA96DpiCopyOnce()
		{
			Bitmap background = new Bitmap(120, 120);
			using (Graphics graphics = Graphics.FromImage(background))
			{
				graphics.Clear(Color.White);
			}
			background.SetResolution(72, 72);

			Bitmap logo = (Bitmap)ProductLogo.BuildLogoImage(background, "icon");

			Assert.NotSame(background, logo);
			Assert.Equal(96, logo.HorizontalResolution);
			// The renderer stand-in's icon is plain black, 64x74, drawn from (5, 24).
			Color icon = Color.Black;
			Assert.Equal(icon.ToArgb(), logo.GetPixel(5, 24).ToArgb());
			Assert.Equal(icon.ToArgb(), logo.GetPixel(68, 97).ToArgb());
			Assert.Equal(Color.White.ToArgb(), logo.GetPixel(4, 24).ToArgb());
			Assert.Equal(Color.White.ToArgb(), logo.GetPixel(5, 23).ToArgb());
			Assert.Equal(Color.White.ToArgb(), logo.GetPixel(69, 97).ToArgb());
			Assert.Equal(Color.White.ToArgb(), logo.GetPixel(68, 98).ToArgb());
			Assert.Equal(Color.White.ToArgb(), background.GetPixel(5, 24).ToArgb());
			Assert.Equal(72, background.HorizontalResolution);

			Assert.Same(logo, ProductLogo.BuildLogoImage(new Bitmap(10, 10), "other"));
		}

		[Fact]
		public void LoadProductImageFillsThePlaceholdersOnce()
		{
			// The product code is upper-cased the same way whatever the user's culture.
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
			Image image;
			try
			{
				image = ProductLogo.LoadProductImage(new ProductInfo("abi"), "<Logo Text='16628' Fill='16642'/>");
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}

			// The colour's format is a hidden string, so it comes out as its own id, 16652.
			Assert.Equal("<Logo Text='ABI' Fill='16652'/>", image.Tag);
			Assert.Same(image, ProductLogo.LoadProductImage(new ProductInfo("xyz"), "16628"));
		}

		[Theory]
		[InlineData(null, "Magenta")]
		[InlineData("16706", "Yellow")]
		[InlineData("1824", "Magenta")]
		[InlineData("16716", "Cyan")]
		[InlineData("16716x", "Red")]
		public void GetColorByNameMapsBrandCodesToSkinColors(string brand, string color)
		{
			Assert.Equal(Color.FromName(color), ProductLogo.GetColorByName(brand));
		}

		[Fact]
		public void GetProductColorReadsTheProductCode()
		{
			Assert.Equal(Color.Cyan, ProductLogo.GetProductColor(new ProductInfo("16716")));
		}
	}
}
