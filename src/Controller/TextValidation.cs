/*
 * Checks game text against a maximum length and, unless allowed, the presence of line breaks. The
 * string overloads produce an error message, and the ValidateAndLog overloads send that message to
 * the log.
 */
using System;
using ServiceConfig.Model;

namespace ServiceConfig.Controller
{
    public class TextValidation
    {
        /// <summary>
        /// Both characters are tested, so CR LF, LF alone and CR alone all count as line breaks.
        /// </summary>
        public static readonly char[] LineBreakChars = new char[] { '\n', '\r' };

        public int MaxChars { get; set; }
        public bool NewLineAllowed { get; set; }

        public TextValidation()
        {
        }

        public TextValidation(int maxChars, bool newLineAllowed)
        {
            MaxChars = maxChars;
            NewLineAllowed = newLineAllowed;
        }

        /// <summary>
        /// Uses &amp;= rather than stopping early, so every localization is checked. The result is
        /// false if any one fails, and errorString keeps the message of the last failure.
        /// </summary>
        public bool Validate(GameConfigString texts, ref string errorString)
        {
            bool ret = true;
            foreach (var localization in texts.Localizations)
            {
                ret &= Validate(localization.Text, String.Format("{0} ({1})", texts.Key, localization.Locale), ref errorString);
            }

            return ret;
        }

        public bool Validate(string text, string id, ref string errorString)
        {
            // The length check runs first, so a text that is both too long and has line breaks
            // reports only its length. With the parameterless constructor MaxChars is 0, so any
            // non-empty text fails.
            if (text.Length > MaxChars)
            {
                errorString = String.Format("The string {0} is too long. The limit is {1} chars: {2}", id, MaxChars, text);
                return false;
            }
            if (!NewLineAllowed && text.IndexOfAny(LineBreakChars) >= 0)
            {
                errorString = String.Format("The string {0} has line breaks: {1}", id, text);
                return false;
            }
            return true;
        }

        public bool ValidateAndLog(string text, string id)
        {
            string error = "";
            if (!Validate(text, id, ref error))
            {
                LogController.Log(error);
                return false;
            }
            return true;
        }

        public bool ValidateAndLog(GameConfigString texts)
        {
            string error = "";
            if (!Validate(texts, ref error))
            {
                LogController.Log(error);
                return false;
            }
            return true;
        }
    }
}
