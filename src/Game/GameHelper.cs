/*
 * Static helpers that turn numbers into display text. Large values are shortened with K, M, B and
 * T suffixes, and from 1e15 upward with two-letter suffixes counted in steps of a thousand.
 * GetNumberAsFormatPrice rounds a value to the same precision as its shortened whole-number form.
 * The timer helpers split seconds into hours, minutes and seconds and join them with a separator
 * that can blink with game time.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Game
{
    public static class GameHelper
    {
        /// <summary>
        /// Base letter for the two-letter suffixes used above the T range.
        /// </summary>
        private static char           aCode = 'a';
        private const  float          PiOver2 = Mathf.PI / 2;

        public static string FormatBigNumeric(ulong value)
        {
            return FormatBigNumeric((double)value);
        }

        /// <summary>
        /// Extension on double that picks a suffix by range and passes the scaled value to
        /// FormatNumberToDigits. Passing willShowDouble as false drops the fraction.
        /// </summary>
        public static string FormatBigNumeric(this double value, bool willShowDouble = true)
        {
            var result = string.Empty;
            
            
            // From 1e15 upward, factor counts the extra powers of a thousand that fit. For
            // example, 2.5e19 stops at factor 1 with p = 1e21, which gives the suffix "ab" and the
            // scaled value 1000 * 2.5e19 / 1e21 = 25, so the result is "25ab". A value of 1e15
            // gives "1aa".
            if (value >= 1E+15d)
            {
                byte factor = 0;
                var p = Math.Pow(10d, 15 + (factor + 1) * 3);

                while (value >= p)
                {
                    factor++;
                    p = Math.Pow(10d, 15 + (factor + 1) * 3);
                }

                // Each letter moves by factor / 26 and factor % 26, so the second letter covers the
                // 26 letters before the first advances.
                var firstA = (char) (aCode + factor / 26);
                var secondA = (char) (aCode + factor % 26);

                // p is one thousand-step above the value's own range, so multiplying by 1000 / p
                // scales the value to between 1 and 1000.
                result = FormatNumberToDigits(1000 * value / p, willShowDouble, $"{firstA}{secondA}");
            }
            else if (value < 1000d)
            {
                // Below a thousand, the value is rounded to a whole number and gets no suffix.
                result = $"{value:0}";
            }
            else if (value < 1E+6d)
            {
                result = FormatNumberToDigits(value / 1000d, willShowDouble, "K");
            }
            else if (value < 1E+9d)
            {
                result = FormatNumberToDigits(value / 1000000d, willShowDouble, "M");
            }
            else if (value < 1E+12d)
            {
                result = FormatNumberToDigits(value / 1E+9d, willShowDouble, "B");
            }
            else
            {
                result = FormatNumberToDigits(value / 1E+12d, willShowDouble, "T");
            }

            // ToString follows the current culture, so decimal commas are turned into points here.
            return result.Replace(",",".");
        }
        
        /// <summary>
        /// With format off, the number is rounded to a whole number before the suffix. Otherwise it
        /// is printed with two decimals, and the trailing zeros are trimmed, then the point if
        /// nothing is left after it: 12.50 gives 12.5, and 10.00 gives 10.
        /// </summary>
        private static string FormatNumberToDigits(double number, bool format, string optional = "")
        {
            if (!format)
            {
                return $"{number:0}{optional}";
            }
            
            var str = number.ToString("0.00");

            int resultLenght = str.Length;
            for (int i = 0; i < str.Length; i++)
            {
                int index = str.Length - 1 - i;
                if (str[index] == '0')
                {
                    resultLenght = index;
                }
                else if (str[index] == '.')
                {
                    resultLenght = index;
                    break;
                }
                else
                {
                    break;
                }
            }

            str = str.Substring(0, resultLenght);
            
            return $"{str}{optional}";
        }

        /// <summary>
        /// Rounds the value to the precision its shortened form shows without decimals. Below 1e15
        /// that is whole units, thousands, millions, billions or trillions, so 1,234,567 becomes
        /// 1,000,000.
        /// </summary>
        public static double GetNumberAsFormatPrice(double value)
        {
            double result = 0d;	
	
            if (value >= 1E+15d)
            {
                byte factor = 0;
		
                double p = Math.Pow(10d, 15 + (factor + 1) * 3);
                while (value >= p)
                {
                    factor++;
                    p = Math.Pow(10d, 15 + (factor + 1) * 3);
                }
		
                // Above 1e15, the value is rounded in thousandths of p. For example, 2.5e19 with p
                // = 1e21 rounds to 25, and 25 / 1000 * 1e21 gives back 2.5e19.
                result = Mathf.RoundToInt((float)(1000 * value / p));
                result = result / 1000 * p;
            }
            else if (value < 1000d)
            {
                result = (int)value;
            }
            else if (value < 1E+6d)
            {
                result = Round(value, 1e+3d);
            }
            else if (value < 1E+9d)
            {
                result = Round(value, 1e+6d);
            }
            else if (value < 1E+12d)
            {
                result = Round(value,1e+9d);
            }
            else
            {
                result = Round(value,1E+12d);
            }

            return result;
        }

        private static double Round(double value, double accuracy)
        {
            // Rounds to the nearest multiple of accuracy, with the quotient passed through float.
            return Mathf.RoundToInt((float) (value / accuracy)) * accuracy;
        }
        

        /// <summary>
        /// Builds zero-padded HH:MM:SS, or HH:MM without seconds, from a TimeLeft. withAnimDevide
        /// swaps the colon for the blinking separator.
        /// </summary>
        public static string GetTimeStringLikeTimer(Dordevel.Time_Management.Core.TimeLeft time, bool withSecond, bool withAnimDevide = true)
        {
            string result;

            var animValue = withAnimDevide ? GetAnimDivide : ":";
            
            if (withSecond)
            {
                result = $"{time.Hours:00}{animValue}{time.Minutes:00}{animValue}{time.Seconds:00}";
            }
            else
            {
                result = $"{time.Hours:00}{animValue}{time.Minutes:00}";
            }

            return result;
        }

        private static string GetAnimDivide
        {
            get
            {
                // Returns a colon while |sin(3t)| is above 0.5 and two spaces otherwise, so text
                // rebuilt every frame blinks its separator.
                return Mathf.Abs((float) Math.Sin(Time.time * 3)) > 0.5f ? ":" : "  ";
            }
        }

        public static string GetTimeStringLikeTimer(double time, bool withSecond = true, bool withAnimDevide = true)
        {
            // Negative times are clamped to zero. Hours are not capped, so 90061 seconds gives
            // 25:01:01.
            time = Math.Max(time, 0);
            
            int hour   = (int) ((time / 60) / 60);
            int minute = (int) ((time / 60) % 60);
            int second = (int) (time % 60);

            string result;
            
            var animValue = withAnimDevide ? GetAnimDivide : ":";
            
            if (withSecond)
            {
                result = $"{hour:00}{animValue}{minute:00}{animValue}{second:00}";
            }
            else
            {
                result = $"{hour:00}{animValue}{minute:00}";
            }

            return result;
        }

        public static string GetTimeStringMinutesSeconds(double time, bool withAnimDevide = true)
        {
            time = Math.Max(time, 0);
            
            int hour   = (int) ((time / 60) / 60);
            int minute = (int) ((time / 60) % 60);
            int second = (int) (time % 60);

            var animValue = withAnimDevide ? GetAnimDivide : ":";
            
            // Hours are folded into minutes, so 3725 seconds gives 62:05.
            string result = $"{hour * 60 + minute:00}{animValue}{second:00}";

            return result;
        }

        public static string GetTimeStringLikeClock(Dordevel.Time_Management.Core.TimeLeft time, bool withSecond)
        {
            var result = string.Empty;

            return result;
        }
        
        public static string GetTimeStringLikeClock(double time, bool withSecond)
        {
            time = Math.Max(time, 0);
            
            int hour   = (int) ((time / 60) / 60);
            int minute = (int) ((time / 60) % 60);
            int second = (int) (time % 60);
            
            var result = string.Empty;
            
            return result;
        }
    }
}
