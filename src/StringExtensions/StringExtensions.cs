/*
 * Inserts spaces at camel-case word boundaries: "XMLNode" becomes "XML Node" and "splitCamel"
 * becomes "split Camel".
 */
using System;
using System.Text.RegularExpressions;

namespace StringExtensions
{
	public static class StringExtensions
	{
		public static string SplitCamelCase(this String str)
		{
			return Regex.Replace(
				Regex.Replace(
					str,
					@"(\P{Ll})(\P{Ll}\p{Ll})",
					"$1 $2"
				),
				@"(\p{Ll})(\P{Ll})",
				"$1 $2"
			);
		}
	}
}
