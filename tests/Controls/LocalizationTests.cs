using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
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

        /// <summary>
        /// The library's resources, with one more line at the end of each string table.
        /// </summary>
        private class TablesWithLine : ResourceManager
        {
            private readonly string line;

            public TablesWithLine(string line) : base("CustomControlsNameSpace.Properties.Resources", typeof(Localization).Assembly)
            {
                this.line = line;
            }

            public override string GetString(string name)
            {
                return base.GetString(name) + "\n" + line;
            }
        }

        [Fact]
        public void TextsAndKeysMayHoldEqualsSigns()
        {
            FieldInfo resources = typeof(Localization).Assembly.GetType("CustomControlsNameSpace.Properties.Resources").GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static);
            object saved = resources.GetValue(null);
            resources.SetValue(null, new TablesWithLine("\"A=B\" = \"1 + 1 = 2\";"));
            try
            {
                Assert.Equal("1 + 1 = 2", Under("en-US").getString("A=B", "default"));
                Assert.Equal("1 + 1 = 2", Under("es-ES").getString("A=B", "default"));
            }
            finally
            {
                resources.SetValue(null, saved);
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
