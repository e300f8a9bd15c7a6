/*
 * Loads translated strings for the current UI culture and English strings from text resources, and
 * looks them up by key through getString. The culture file is tried under the full culture name,
 * then under its language part. If neither exists, only the English table is used. Keys a caller
 * asks for that neither table knows are recorded, with the caller's English default, so later
 * calls resolve them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace CustomControlsNameSpace
{
    public class Localization
    {
        private bool isLanguageAvailable = false;
        private String englishLanguageStringsFile = "en_Localizable_strings";
        private String currentLanguageStringsFile = "";
        /// <summary>
        /// Read once at construction, so a later change to CurrentCulture has no effect on this
        /// instance.
        /// </summary>
        private String LocalizationCode = CultureInfo.CurrentCulture.Name;
        private Dictionary<string, string> defaultLanguageStrings = new Dictionary<string, string>();
        private Dictionary<string, string> currentLanguageStrings = new Dictionary<string, string>();

        public Localization()
        {
            // Example: culture "de-DE" first tries "de-DE_Localizable_strings", then
            // "de_Localizable_strings".
            currentLanguageStringsFile = LocalizationCode + "_Localizable_strings";
            if (Properties.Resources.ResourceManager.GetObject(currentLanguageStringsFile) != null)
            {
                isLanguageAvailable = true;
            }
            else if (LocalizationCode.Contains("-"))
            {
                currentLanguageStringsFile = LocalizationCode.Split('-')[0] + "_Localizable_strings";
                if (Properties.Resources.ResourceManager.GetObject(currentLanguageStringsFile) != null)
                {
                    isLanguageAvailable = true;
                }
            }

            if (isLanguageAvailable == true)
            {
                // Lines are split on LF or CRLF, and blank or whitespace-only lines are dropped
                // before parsing.
                List<String> localizableStrings = Regex.Split(Properties.Resources.ResourceManager.GetString(currentLanguageStringsFile), "\r?\n")
                             .Where(line => !String.IsNullOrWhiteSpace(line))
                             .ToList();


                foreach (String localizableString in localizableStrings)
                {
                    // Only lines with exactly four double quotes are read, so keys and values
                    // cannot contain quotes. For "KEY" = "Text"; the key is KEY and the value is
                    // Text, split at the first equals sign after the key. The first entry for a
                    // key wins.
                    if (localizableString.Count(f => f == '"') == 4)
                    {
                        // The key ends at the first '=' after the key's closing quote, so an '='
                        // inside the key does not split it.
                        Int32 equals = localizableString.IndexOf('=', localizableString.IndexOf('"', localizableString.IndexOf('"') + 1));
                        String key = localizableString.Substring(0, equals);
                        String value = localizableString.Substring(equals + 1);
                        // Removes everything up to and including the first quote, then everything
                        // from the next quote, leaving the text between the quotes.
                        key = key.Remove(0, key.IndexOf('"') + 1);
                        key = key.Remove(key.IndexOf('"'));
                        value = value.Remove(0, value.IndexOf('"') + 1);
                        value = value.Remove(value.IndexOf('"'));
                        if (!currentLanguageStrings.ContainsKey(key))
                        {
                            currentLanguageStrings.Add(key, value);
                        }
                    }
                }
            }

            // The English resource is parsed the same way whether or not a translation was found,
            // and fills the fallback table.
            List<String> englishLocalizableStrings = Regex.Split(Properties.Resources.ResourceManager.GetString(englishLanguageStringsFile), "\r?\n")
                                .Where(line => !String.IsNullOrWhiteSpace(line))
                                .ToList();

            foreach (String englishLocalizableString in englishLocalizableStrings)
            {
                if (englishLocalizableString.Count(f => f == '"') == 4)
                {
                    Int32 equals = englishLocalizableString.IndexOf('=', englishLocalizableString.IndexOf('"', englishLocalizableString.IndexOf('"') + 1));
                    String key = englishLocalizableString.Substring(0, equals);
                    String value = englishLocalizableString.Substring(equals + 1);

                    key = key.Remove(0, key.IndexOf('"') + 1);
                    key = key.Remove(key.IndexOf('"'));
                    value = value.Remove(0, value.IndexOf('"') + 1);
                    value = value.Remove(value.IndexOf('"'));

                    if (!defaultLanguageStrings.ContainsKey(key))
                    {
                        defaultLanguageStrings.Add(key, value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a non-empty translation when a language file was loaded, otherwise the English
        /// resource text. For keys missing from the English table it returns the caller's
        /// englishDefaultValue.
        /// </summary>
        public String getString(String key, String englishDefaultValue)
        {
            bool implicitWriteToFile = false;
            String value = englishDefaultValue;
            try
            {
                // The lookup only tests whether the key exists; a missing key throws and sends
                // control to the fallback path.
                var localization = defaultLanguageStrings[key];
            }
            catch (Exception e)
            {
                value = englishDefaultValue;
                implicitWriteToFile = true;
            }
            finally
            {
                // An unknown key is stored with the caller's default in the English table and with
                // an empty translation, so the next call takes the normal path.
                if (implicitWriteToFile)
                {
                    if (!defaultLanguageStrings.ContainsKey(key))
                    {
                        defaultLanguageStrings.Add(key, englishDefaultValue);
                    }

                    if (!currentLanguageStrings.ContainsKey(key))
                    {
                        currentLanguageStrings.Add(key, "");
                    }
                }
                else
                {
                    if (isLanguageAvailable == true)
                    {
                        try
                        {
                            // An empty translation, from an empty file entry or an earlier
                            // recorded key, falls back to the English table.
                            if (!currentLanguageStrings[key].Equals(""))
                            {
                                value = currentLanguageStrings[key];
                            }
                            else
                            {
                                value = defaultLanguageStrings[key];
                            }
                        }
                        catch (Exception e)
                        {
                            if (!currentLanguageStrings.ContainsKey(key))
                            {
                                currentLanguageStrings.Add(key, "");
                            }
                        }
                    }
                    else
                    {
                        // Without a translation file, the English resource text wins over the
                        // caller's default.
                        value = defaultLanguageStrings[key];

                        if (!currentLanguageStrings.ContainsKey(key))
                        {
                            currentLanguageStrings.Add(key, "");
                        }
                    }
                }
            }
            return value;
        }
    }
}
