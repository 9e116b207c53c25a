/*
 * Builds a launch URL from a config item: either the item's default URL, or its base URL followed
 * by query fragments for language, country and client, chosen by the item's flags. The language
 * comes from the injected localization info, while the country is parsed from the current thread's
 * culture, so the two are read from separate sources. Each helper returns one fragment, and the
 * country helper returns an empty one when there is nothing to add.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Threading;

using IXVEVO.CommonTools.CSI;

namespace IXVEVO.InstallConfig.CSI
{
    public class LaunchActionItemResolver : ILaunchActionItemResolver
    {
        private ILocalizationInfo m_localizationInfo;

        public LaunchActionItemResolver(ILocalizationInfo localizationInfo)
        {
            m_localizationInfo = localizationInfo;
        }

        /// <summary>
        /// Returns null when the base is empty and no default is set. Example with base B, language
        /// en, culture en-US, all three flags on and client value X:
        /// B&amp;h_lang=en&amp;lang=en&amp;h_cc=us&amp;cc=us&amp;h_client=X.
        /// </summary>
        public string ResolveUrl(IXVEVO.XMLSchemaObjects.CSI.cfgLaunchActionItem cfgLaunchItem)
        {
            string retStringValue = null;

            if (string.IsNullOrEmpty(cfgLaunchItem.URLBase))
            {
                if (cfgLaunchItem.URLDefault.IsNotNull())
                {
                    retStringValue = cfgLaunchItem.URLDefault;
                }
            }
            else
            {
                // Every fragment starts with '&', so nothing here inserts a '?'; the base supplies
                // whatever precedes the first parameter.
                StringBuilder urlStringBuilder = new StringBuilder(cfgLaunchItem.URLBase);

                // NOTE -- need to apply each parameter in the correct order, based on Hub requirements:

                // h_lang and Lang
                if (cfgLaunchItem.URLAddLangParamsSpecified)
                {
                    // A flag counts only when both its Specified companion and its value are true;
                    // an unspecified flag adds nothing even if its value is true.
                    if (cfgLaunchItem.URLAddLangParams)
                    {
                        urlStringBuilder.Append(GetHubLangParams());
                    }
                }

                // h_cc and cc - Country Code
                if (cfgLaunchItem.URLAddCCParamsSpecified)
                {
                    if (cfgLaunchItem.URLAddCCParams)
                    {
                        urlStringBuilder.Append(GetHubCountryParams());
                    }
                }

                // Client
                if (cfgLaunchItem.URLAddClientParamSpecified)
                {
                    if (cfgLaunchItem.URLAddClientParam)
                    {
                        // Without a client value the key is skipped too, so no bare h_client= is
                        // appended.
                        if (cfgLaunchItem.URLClientParamValue.IsNotNull())
                        {
                            urlStringBuilder.Append(GetHubClientParams());
                            urlStringBuilder.Append(cfgLaunchItem.URLClientParamValue);
                        }
                    }
                }

                retStringValue = urlStringBuilder.ToString();
            }

            return retStringValue;
        }

        private string GetHubLangParams()
        {
            StringBuilder paramStringBuilder = new StringBuilder();

            string langValue = m_localizationInfo.TwoLetterISOLanguageName;
            paramStringBuilder.Append("&").Append("h_lang=").Append(langValue).Append("&").Append("lang=").Append(langValue);

            return paramStringBuilder.ToString();

        }

        private string GetHubCountryParams()
        {
            StringBuilder paramStringBuilder = new StringBuilder();

            string countryCodeValue = GetCountryString();
            // A null country yields an empty fragment, so no empty h_cc or cc values appear in the
            // URL.
            if (countryCodeValue.IsNotNull())
            {
                paramStringBuilder.Append("&").Append("h_cc=").Append(countryCodeValue).Append("&").Append("cc=").Append(countryCodeValue);
            }

            return paramStringBuilder.ToString();
        }

        private string GetHubClientParams()
        {
            StringBuilder paramStringBuilder = new StringBuilder();
            paramStringBuilder.Append("&").Append("h_client=");
            return paramStringBuilder.ToString();
        }

        private string GetCountryString()
        {
            // Get current culture
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

            // Get Country from Culture String - convert to lower case
            string cultureString = currentCulture.Name;
            string[] cultureParts = cultureString.Split('-');
            // Names without a hyphen, such as en or the invariant culture's empty name, split into
            // one part and give no country.
            if (cultureParts.Length < 2)
            {
                return null;
            }
            // Skip a script subtag (as in sr-Latn-RS): the region follows it
            string countryString = cultureParts[cultureParts[1].Length == 4 && cultureParts.Length > 2 ? 2 : 1].ToLowerInvariant();

            // Traced: en-US gives us; sr-Latn-RS skips the four-letter Latn and gives rs; the
            // result is lower-cased with invariant rules.
            return countryString;
        }

    }
}
