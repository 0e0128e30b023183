using System;
using UnityEngine;



namespace BriteLix
{
    /// <summary>
    /// Holds extension methods for working with Colors
    /// </summary>
    public static class ColorExtension
	{
        /// <summary>
        /// Rows give Y, Db and Dr as weighted sums of r, g and b.
        /// </summary>
        private static float[,] RGB2YDbDr = new float[,] {
            {0.299f, 0.587f, 0.114f},
            {-0.45f, -0.8833333f, +1.3333334f},
            {-1.3333334f, 1.1163334f, +0.217f},
        };

        /// <summary>
        /// Rows give r, g and b from (Y, Db, Dr); results are clamped to 0..1 by the setters.
        /// </summary>
        private static float[,] YDbDr2RGB = new float[,] {
            {1,  0.00006963756f, -0.5257735f    },
            {1, -0.12908721f,    +0.26781693f   },
            {1, +0.6645032f,     -1.9839761e-05f},
        };

		/// <summary>
		/// Returns String of Color.r,Color.g,Color.b,Color.a to hex val
		/// </summary>
		/// <param name="aCol"> Type is UnityEngine.Color Param [aCol]</param>
		/// <returns>String</returns>
	    public static string ToHex(this Color aCol)
	    {
		    // Alpha is included, so opaque red gives "0xFF0000FF".
		    return String.Format("0x{0:X2}{1:X2}{2:X2}{3:X2}", 
		                         Mathf.RoundToInt(255 * aCol.r),
		                         Mathf.RoundToInt(255 * aCol.g),
		                         Mathf.RoundToInt(255 * aCol.b),
		                         Mathf.RoundToInt(255 * aCol.a));
	    }


		/// <summary>
		/// Returns String of [H:{0}][S:{1}][L:{2}][A:{3}]
		/// </summary>
		/// <param name="aCol"> Type is UnityEngine.Color Param [aCol]</param>
		/// <returns>String</returns>
        public static string ToHslStr(this Color aCol)
	    {
            return String.Format("[H:{0:f4}][S:{1:f4}][L:{2:f4}][A:{3:f4}]",
                                 aCol.getH(),
                                 aCol.getS(),
                                 aCol.getL(),
                                 aCol.a);
	    }

		/// <summary>
		/// Returns string tag
		/// </summary>
		/// <param name="aCol">Type is UnityEngine.Color Param [aCol]</param>
		/// <returns>String</returns>
	    public static string Tag(this Color aCol)
	    {
		    // Exact comparison, so an alpha of 0.999 still writes the eight-digit form.
		    if(aCol.a == 1.0f)
		    {
			    return String.Format("[#{0:X2}{1:X2}{2:X2}]", 
			                         Mathf.RoundToInt(255 * aCol.r),
			                         Mathf.RoundToInt(255 * aCol.g),
			                         Mathf.RoundToInt(255 * aCol.b));
		    }else
		    {
			    return String.Format("[#{0:X2}{1:X2}{2:X2}{3:X2}]", 
			                         Mathf.RoundToInt(255 * aCol.r),
			                         Mathf.RoundToInt(255 * aCol.g),
			                         Mathf.RoundToInt(255 * aCol.b),
			                         Mathf.RoundToInt(255 * aCol.a));
		    }
	    }

		/// <summary>
		/// Clamp01 UnityEngine.Color.r , UnityEngine.Color.g, UnityEngine.Color.b and UnityEngine.Color.a
		/// </summary>
		/// <param name="aCol"> Type is UnityEngine.Color Param [aCol]</param>
        public static void Clamp01(ref Color aCol)
        {
            aCol.r = Mathf.Clamp01(aCol.r);
            aCol.g = Mathf.Clamp01(aCol.g);
            aCol.b = Mathf.Clamp01(aCol.b);
            aCol.a = Mathf.Clamp01(aCol.a);
        }

		/// <summary>
		/// Get Hue , Saturation and Lightness to bundle
		/// </summary>
		/// <returns>HslColor</returns>
		/// <param name="aCol">Param type is UnityEngine.Color <see cref="UnityEngine.Color"/></param>
		public static HslColor getHsl(this Color aCol)
		{
		    return new HslColor(aCol.getH(), aCol.getS(), aCol.getL());
		}

		/// <summary>
		/// Sets Hue, Saturation and Lightness of UnityEngine.Color from a HslColor bundle
		/// </summary>
		/// <param name="aCol">Param type is ref UnityEngine.Color <see cref="UnityEngine.Color"/></param>
		/// <param name="aHsl">HslColor bundle</param>
		public static void setHsl(ref Color aCol, HslColor aHsl)
		{
		    setHsl(ref aCol, aHsl.h, aHsl.s, aHsl.l);
		}

		/// <summary>
		/// Sets Hue,Saturation and Lightness to UnityEngine.Colors s red, green ,blue
		/// </summary>
		/// <param name="aCol">Param type is UnityEngine.Color <see cref="UnityEngine.Color"/></param>
		/// <param name="aH">Float param aH</param>
		/// <param name="aS">Float param aS</param>
		/// <param name="aL">Float Param aL</param>
		public static void setHsl(ref Color aCol, float aH, float aS, float aL)
		{
		    // Clamp to 0..1
		    float s = Mathf.Clamp01(aS);
		    float l = Mathf.Clamp01(aL);
		    
		    // Chroma
		    float c = s * (1f - Math.Abs((2.0f * l) - 1f));
		    
		    // Calculate red, green, blue
		    float color_m = l - (0.5f * c);

            // A NaN hue (grey from getH) leaves only the lightness, giving r = g = b = l.
            if (!float.IsNaN(aH))
            {
                float h = Mathf.Repeat(aH, 360.0f);
                // Repeat can return 360 through float rounding; mapping it to 0 keeps h60i in 0..5
                // so one case always runs.
                h = h == 360.0f ? 0.0f : h;
                float h60 = h / 60.0f;
                // Second-largest component: x reaches c at every odd multiple of 60° and 0 at
                // every even one.
                float x = c * (1.0f - Math.Abs(Mathf.Repeat(h60, 2.0f) - 1.0f));
                int h60i = Mathf.FloorToInt(h60);

                switch (h60i)
                {
                    case 0: aCol.r = c + color_m; aCol.g = x + color_m; aCol.b = color_m;
                        break;
                    case 1: aCol.r = x + color_m; aCol.g = c + color_m; aCol.b = color_m;
                        break;
                    case 2: aCol.r = color_m; aCol.g = c + color_m; aCol.b = x + color_m;
                        break;
                    case 3: aCol.r = color_m; aCol.g = x + color_m; aCol.b = c + color_m;
                        break;
                    case 4: aCol.r = x + color_m; aCol.g = color_m; aCol.b = c + color_m;
                        break;
                    case 5: aCol.r = c + color_m; aCol.g = color_m; aCol.b = x + color_m;
                        break;
                }
            }
            else
            {
                aCol.r = l;
                aCol.g = l;
                aCol.b = l;
            }

		}


		/// <summary>
		/// Return Value of Hue From UnityEngine.Color
		/// </summary>
		/// <returns>float</returns>
		/// <param name="aCol">Param type is UnityEngine.Color <see cref="UnityEngine.Color"/></param>
		public static float getH(this Color aCol)
		{
            float max = Mathf.Max(aCol.r, aCol.g, aCol.b);
            float min = Mathf.Min(aCol.r, aCol.g, aCol.b);
		    float delta = max - min;

		    // Stays NaN for greys (delta 0), and setHsl treats that NaN as "no hue".
		    float h = float.NaN;

		    if (delta != 0)
		    {
		        if (max == aCol.r)
		            h = Mathf.Repeat((aCol.g - aCol.b) / delta, 6);
		        else if (max == aCol.g)
		            h = ((aCol.b - aCol.r) / delta) + 2;
		        else if (max == aCol.b)
		            h = ((aCol.r - aCol.g) / delta) + 4;
		    }
		    // Result is in degrees, 0..360; pure green gives 60·2 = 120.
		    return 60f * h;
		}

		/// <summary>
		/// Sets Hue to aHue from UnityEngine.Color 
		/// </summary>
		/// <param name="aCol">Reference UnityEngine.Color Param<see cref="UnityEngine.Color"/></param>
		/// <param name="aHue">Float Param aHue</param>
		public static void setH(ref Color aCol, float aHue)
		{
		    // For a grey the current saturation is 0, so changing the hue leaves the colour grey.
		    setHsl(ref aCol, aHue, aCol.getS(), aCol.getL());
		}

		/// <summary>
		/// Returns Saturation from UnityEngine.Colors with red, green , blue 
		/// </summary>
		/// <returns>float</returns>
		/// <param name="aCol">UnityEngine.Color <see cref="UnityEngine.Color"/></param>
		public static float getS(this Color aCol)
		{
            float max = Mathf.Max(aCol.r, aCol.g, aCol.b);
            float min = Mathf.Min(aCol.r, aCol.g, aCol.b);

            // HSL saturation: (1, 0.5, 0.5) gives 0.5 / (1 − |1.5 − 1|) = 1.
            return max == min ? 0.0f : (max - min) / (1.0f - Mathf.Abs(max + min - 1.0f));
		}

		/// <summary>
		/// Sets Saturation to from red,green and blue from UnityEngine.Color
		/// </summary>
		/// <param name="aCol">Reference UnityEngine.Color<see cref="UnityEngine.Color"/></param>
		/// <param name="aSaturation">Float Param aSaturation</param>
		public static void setS(ref Color aCol, float aSaturation)
		{
		    // For a grey the hue read back is NaN, so raising saturation still yields a grey of
		    // the same lightness.
		    setHsl(ref aCol, aCol.getH(), aSaturation, aCol.getL());
		}

		/// <summary>
		/// Returns float "Lightness"
		/// </summary>
		/// <returns>float</returns>
		/// <param name="aCol">Param type is UnityEngine.Color <see cref="UnityEngine.Color"/></param>
		public static float getL(this Color aCol)
		{
            float max = Mathf.Max(aCol.r, aCol.g, aCol.b);
            float min = Mathf.Min(aCol.r, aCol.g, aCol.b);
		    return (max + min) / 2.0f;
		}

		/// <summary>
		/// Sets Lightness to ref red , green ,blue 
		/// </summary>
		/// <param name="aCol">Param type is ref UnityEngine.Color <see cref="UnityEngine.Color"/></param>
		/// <param name="aLightness">Param type float <see cref="System.Single"/></param>
		public static void setL(ref Color aCol, float aLightness)
		{
		    setHsl(ref aCol, aCol.getH(), aCol.getS(), aLightness);
		}


        /// <summary>
        /// Gets the Y component on the Y'DbDr color space from a RGB color.
        /// </summary>
        /// <returns>The Y component on the Y'DbDr color space</returns>
        public static float getY(this Color aCol)
        {
            return RGB2YDbDr[0, 0] * aCol.r + RGB2YDbDr[0, 1] * aCol.g + RGB2YDbDr[0, 2] * aCol.b;
        }

        /// <summary>
        /// Gets the Db component on the Y'DbDr color space from a RGB color.
        /// </summary>
        /// <returns>The Db component on the Y'DbDr color space</returns>
		public static float getDb(this Color aCol)
        {
            return RGB2YDbDr[1, 0] * aCol.r + RGB2YDbDr[1, 1] * aCol.g + RGB2YDbDr[1, 2] * aCol.b;
        }

        /// <summary>
        /// Gets the Dr component on the Y'DbDr color space from a RGB color.
        /// </summary>
        /// <returns>The Dr component on the Y'DbDr color space</returns>
		public static float getDr(this Color aCol)
        {
            return RGB2YDbDr[2, 0] * aCol.r + RGB2YDbDr[2, 1] * aCol.g + RGB2YDbDr[2, 2] * aCol.b;
        }

        /// <summary>
        /// Gets a bundle of Y, Db and Dr from a RGB color.
        /// </summary>
        /// <returns>A bundle of Y, Db and Dr.</returns>
        public static YDbDrColor getYDbDr(this Color aCol)
        {
            return new YDbDrColor(aCol.getY(), aCol.getDb(), aCol.getDr());
        }

        /// <summary>
        /// Sets the RGB components of a color with a YDbDr color bundle.
        /// </summary>
        public static void setYDbDr(ref Color aCol, YDbDrColor aYuvCol)
        {
            // Alpha is not touched; only r, g and b are rewritten and clamped.
            aCol.r = Mathf.Clamp01(YDbDr2RGB[0, 0] * aYuvCol.y + YDbDr2RGB[0, 1] * aYuvCol.db + YDbDr2RGB[0, 2] * aYuvCol.dr);
            aCol.g = Mathf.Clamp01(YDbDr2RGB[1, 0] * aYuvCol.y + YDbDr2RGB[1, 1] * aYuvCol.db + YDbDr2RGB[1, 2] * aYuvCol.dr);
            aCol.b = Mathf.Clamp01(YDbDr2RGB[2, 0] * aYuvCol.y + YDbDr2RGB[2, 1] * aYuvCol.db + YDbDr2RGB[2, 2] * aYuvCol.dr);
        }
        
		/// <summary>
		/// Sets the RGB components of a color with a component list.
		/// </summary>
		public static void setYDbDr(ref Color aCol, float aY, float aDb, float aDr)
        {
            aCol.r = Mathf.Clamp01(YDbDr2RGB[0, 0] * aY + YDbDr2RGB[0, 1] * aDb + YDbDr2RGB[0, 2] * aDr);
            aCol.g = Mathf.Clamp01(YDbDr2RGB[1, 0] * aY + YDbDr2RGB[1, 1] * aDb + YDbDr2RGB[1, 2] * aDr);
            aCol.b = Mathf.Clamp01(YDbDr2RGB[2, 0] * aY + YDbDr2RGB[2, 1] * aDb + YDbDr2RGB[2, 2] * aDr);
        }
        
		/// <summary>
		/// Sets Y component of a color whilst keeping the other components untouched.
		/// </summary>
		public static void setY(ref Color aCol, float aY)
        {
            // Db and Dr are read from the current colour before any component is overwritten.
            setYDbDr(ref aCol, aY, aCol.getDb(), aCol.getDr());
        }

        /// <summary>
        /// Sets Db component of a color whilst keeping the other components untouched.
        /// </summary>
		public static void setDb(ref Color aCol, float aDb)
        {
            setYDbDr(ref aCol, aCol.getY(), aDb, aCol.getDr());
        }

        /// <summary>
        /// Sets Dr component of a color whilst keeping the other components untouched.
        /// </summary>
		public static void setDr(ref Color aCol, float aDr)
        {
            setYDbDr(ref aCol, aCol.getY(), aCol.getDb(), aDr);
        }
        
		/// <summary>
		/// Determines whether this color is equal to another using the default Ulps tolerance
		/// </summary>
		/// <returns><c>true</c> if this instance is equal to aColor; otherwise, <c>false</c>.</returns>
		/// <param name="aColor">Color to compare with</param>
		public static bool EQ(this Color aCol, Color aColor)
		{
			// All four channels, alpha included, must match within the tolerance.
			return FpComp.EQ (aCol.r, aColor.r) &&
					FpComp.EQ (aCol.g, aColor.g) &&
					FpComp.EQ (aCol.b, aColor.b) &&
					FpComp.EQ (aCol.a, aColor.a);
		}

		/// <summary>
		/// Determines whether this color is equal to another within the given Ulps
		/// </summary>
		/// <returns><c>true</c> if this instance is equal to aColor; otherwise, <c>false</c>.</returns>
		/// <param name="aColor">Color to compare with</param>
		/// <param name="aUlps">Ulps</param>
		public static bool EQ(this Color aCol, Color aColor, int aUlps)
		{
			return FpComp.EQ (aCol.r, aColor.r, aUlps) &&
					FpComp.EQ (aCol.g, aColor.g, aUlps) &&
					FpComp.EQ (aCol.b, aColor.b, aUlps) &&
					FpComp.EQ (aCol.a, aColor.a, aUlps);
		}
	}
}
