using System;
using System.Management;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;

namespace TelriTec.Helper
{
	/// <summary>
	/// The InfoHelper class. This class can not be inherited.
	/// </summary>
	public static class InfoHelper
	{
		/// <summary>
		/// Chemistry resource keys
		/// </summary>
		private static readonly string[] _chemistryResKeys = new string[]
		{
			"TelriTec.Chemistry.Other",
			"TelriTec.Chemistry.Unknown",
			"TelriTec.Chemistry.LeadAcid",
			"TelriTec.Chemistry.NickelCadmium",
			"TelriTec.Chemistry.NickelMetalHydride",
			"TelriTec.Chemistry.LithiumIon",
			"TelriTec.Chemistry.ZincAir",
			"TelriTec.Chemistry.LithiumPolymer"
		};

		/// <summary>
		/// Watt resource keys
		/// </summary>
		private static readonly string[] _wattResKeys = new string[]
		{
			"TelriTec.Units.MilliWatt",
			"TelriTec.Units.Watt",
			"TelriTec.Units.KiloWatt",
			"TelriTec.Units.MegaWatt"
		};

		/// <summary>
		/// Bytes resource keys
		/// </summary>
		private static readonly string[] _bytesResKeys = new string[]
		{
			"TelriTec.Units.Bytes",
			"TelriTec.Units.KiloByte",
			"TelriTec.Units.MegaByte",
			"TelriTec.Units.GigaByte",
			"TelriTec.Units.TeraByte",
			"TelriTec.Units.PetaByte",
			"TelriTec.Units.EtaByte"
		};

		/// <summary>
		/// Converts the chemistry id to a human readable string.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="language">The language instance.</param>
		/// <returns>
		/// If the id is known, the translation is returned. Else an empty string is returned.
		/// </returns>
		public static string ConvertChemistryToString(ushort id, ILanguage language)
		{
			// WMI codes start at 1, so 1 maps to Other and 8 to LithiumPolymer.
			// An id of 0 or of 9 or more yields an empty string.
			if (id > 0 && id <= _chemistryResKeys.Length)
				return language.GetTranslation(_chemistryResKeys[id - 1]);

			return string.Empty;
		}

		/// <summary>
		/// Converts the inches to cm.
		/// </summary>
		/// <param name="inch">The inch.</param>
		/// <returns>The computed cm from inch.</returns>
		public static double ConvertInchToCm(uint inch)
		{
			// Only whole inches are accepted; for example 15 gives 38.1.
			return inch * 2.54;
		}

		/// <summary>
		/// Converts the watt to string.
		/// </summary>
		/// <param name="input">The input.</param>
		/// <param name="language">The language.</param>
		/// <returns></returns>
		public static string ConvertWattToString(uint input, ILanguage language)
		{
			// The input is taken as milliwatts, the first unit in the key table. Each step divides
			// by 1000 and truncates, so 45999 becomes "45" with the Watt key.
			uint value = input;
			int indexUnit = 0;

			while (value / 1000 > 0)
			{
				indexUnit++;
				value = value / 1000;
			}

			if (indexUnit >= _wattResKeys.Length)
				return string.Empty;

			return $"{value} {language.GetTranslation(_wattResKeys[indexUnit])}";
		}

		/// <summary>
		/// Converts the bytes.
		/// </summary>
		/// <param name="input">The input.</param>
		/// <param name="unit">The unit.</param>
		/// <param name="language">The language instance.</param>
		/// <returns></returns>
		public static string ConvertBytes(ulong input, uint unit, ILanguage language)
		{
			// The unit argument is the starting index into the bytes key table: 0 means the input
			// is in bytes, 2 means megabytes.
			uint indexUnit = unit;
			ulong wholeValue = input;
			// The integer copy only counts the steps, while this float copy keeps the fraction.
			// For example, 1536 with unit 0 gives 1.5 with the KiloByte key.
			float scaledValue = input;

			while (wholeValue / 1024 > 0)
			{
				indexUnit++;
				wholeValue = wholeValue / 1024;
				scaledValue = scaledValue / 1024.0F;
			}

			// Once the scaled unit passes the last key, "-" is returned instead of a size.
			if (indexUnit >= _bytesResKeys.Length)
				return "-";

			return $"{Math.Round(scaledValue, 2)} {language.GetTranslation(_bytesResKeys[indexUnit])}";
		}

		/// <summary>
		/// Converts the WMI date time format.
		/// </summary>
		/// <param name="wmiDate">The WMI date.</param>
		/// <returns></returns>
		public static string ConvertWMIDateTimeFormat(string wmiDate)
		{
			// Expects the WMI datetime layout yyyyMMddHHmmss followed by fraction and offset. A
			// null string, a string shorter than 22 characters or non-digit fields throw.
			int year = Convert.ToInt32(wmiDate.Substring(0, 4));
			int month = Convert.ToInt32(wmiDate.Substring(4, 2));
			int day = Convert.ToInt32(wmiDate.Substring(6, 2));
			int hour = Convert.ToInt32(wmiDate.Substring(8, 2));
			int minute = Convert.ToInt32(wmiDate.Substring(10, 2));
			int second = Convert.ToInt32(wmiDate.Substring(12, 2));

			DateTime dateTime = new DateTime(year, month, day, hour, minute, second);

			int utcOffset = Convert.ToInt32(wmiDate.Substring(21));

			// The d format prints only the short date of the current culture and drops the time.
			return string.Format(@"{0:d}", dateTime);
		}

		/// <summary>
		/// Gets a specific value from a <see cref="ManagementObject"/>.
		/// </summary>
		/// <typeparam name="T">The return type.</typeparam>
		/// <param name="obj">The object.</param>
		/// <param name="propertyName">The name of the WMI property.</param>
		/// <param name="log">The log.</param>
		/// <returns>
		/// If any <see cref="Exception"/> occurs, null is returned.
		/// Otherwise the value is returned.
		/// </returns>
		public static T GetWMIObject<T>(this ManagementObject obj, string propertyName, IAbLog log)
		{
			if(obj == null)
			{
				// A null instance is logged as a warning and yields default instead of throwing.
				log?.Warn("Instance passed to GetWMIObject for '" + propertyName + "' property access was null.");
				return default(T);
			}

			try
			{
				object value = obj.GetPropertyValue(propertyName);

				// ChangeType to the value's own type leaves it unchanged, so the cast only
				// succeeds when T matches the WMI type exactly. A mismatch throws, is logged and
				// yields default.
				return null != value ? (T)Convert.ChangeType(value, value.GetType()) : default(T);
			}
			catch (Exception ex)
			{
				log?.Error(propertyName, ex);
				return default(T);
			}
		}
	}
}
