using System;
using System.Globalization;
using System.Threading;
using CustomControlsNameSpace;
using Xunit;

namespace Tests.Controls
{
    public class LocalizationTests
    {
        private static Localization Under(string culture)
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                return new Localization();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void EnglishTableGivesItsTextOverTheDefault()
        {
            Assert.Equal("Pause", Under("en-US").getString("SHARINGWINDOW_TITLESTATE", "Paused"));
        }

        [Fact]
        public void SpanishCultureFallsBackToTheLanguageTable()
        {
            Localization localization = Under("es-ES");
            Assert.Equal("Pausa", localization.getString("SHARINGWINDOW_TITLESTATE", "Pause"));
            Assert.Equal("Pausa", localization.getString("PRESENTERWINDOW_TITLESTATE", "Pause"));
        }

        [Fact]
        public void CultureWithoutTableGivesTheEnglishText()
        {
            Assert.Equal("Pause", Under("fr-FR").getString("PRESENTERWINDOW_TITLESTATE", "Pausé"));
        }

        [Fact]
        public void UnknownKeyKeepsItsFirstDefault()
        {
            Localization localization = Under("es-ES");
            Assert.Equal("First", localization.getString("NO_SUCH_KEY", "First"));
            Assert.Equal("First", localization.getString("NO_SUCH_KEY", "Second"));
        }
    }
}
