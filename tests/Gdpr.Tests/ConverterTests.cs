/*
 * Checks the WPF value converters: the grid column converter looks a key up in its dictionary, and
 * the window-size converters turn a width or height into a scale factor. A custom fact attribute
 * skips both tests where the WPF assembly cannot be resolved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Oracle.GDPR.Convertes;
using Xunit;

namespace Gdpr.Tests
{
    /// <summary>Runs where WPF (PresentationFramework) loads; skipped under Mono, which has no WPF.</summary>
    public sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            // Type.GetType with an assembly-qualified name yields null when the type cannot be
            // resolved. A non-null Skip makes xUnit report the test as skipped.
            if (Type.GetType("System.Windows.Data.IValueConverter, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
                Skip = "PresentationFramework (WPF) does not load here";
        }
    }

    public class ConverterTests
    {
        [WpfFact]
        public void ColumnConverterMapsKeysToTheirText()
        {
            var converter = new GridViewColumnConverter(new Dictionary<string, string> { { "PL", "Poland" } });

            Assert.Equal("Poland", converter.Convert("PL", typeof(string), null, CultureInfo.InvariantCulture));
            // A key absent from the dictionary and a value that is not a string both give an empty
            // string rather than null.
            Assert.Equal("", converter.Convert("XX", typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("", converter.Convert(5, typeof(string), null, CultureInfo.InvariantCulture));
        }

        [WpfFact]
        public void ScaleConvertersScaleFromTheReferenceSizeAndNeverBelowOne()
        {
            // The expected values fit a reference size of 1024 wide and 768 high: 1920 / 1024 =
            // 1.875 and 1152 / 768 = 1.5. Widths of 800 and heights of 600 would give about 0.78,
            // so they are raised to 1.
            Assert.Equal(1.875, new WindowWidthToScaleConverter().Convert(1920d, typeof(double), null, CultureInfo.InvariantCulture));
            Assert.Equal(1, new WindowWidthToScaleConverter().Convert(800d, typeof(double), null, CultureInfo.InvariantCulture));
            Assert.Equal(1.5, new WindowHeightToScaleConverter().Convert(1152d, typeof(double), null, CultureInfo.InvariantCulture));
            Assert.Equal(1, new WindowHeightToScaleConverter().Convert(600d, typeof(double), null, CultureInfo.InvariantCulture));
        }
    }
}
