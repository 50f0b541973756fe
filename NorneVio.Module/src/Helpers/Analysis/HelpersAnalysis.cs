/*
 * Maps one row of a CAT-tool analysis to a fuzzy type of a fuzzy scheme. The row is described by
 * the category name the importers write (Trados element names such as "inContextExact" or
 * "crossFileRepeated", and the shared names "new", "repeated", "perfect", "fuzzy", "100%") and,
 * for fuzzy bands, the inclusive match range. Only types that are part of the scheme are
 * returned; a row that fits none of them, or a missing scheme, gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;

namespace NorneVio.Module.Helpers.Analysis
{
	public static class HelpersAnalysis
	{
		/// <summary>
		/// Category names are compared without case, spaces, dashes and underscores. When the
		/// scheme lacks the matching kind, a close kind is used instead: context and perfect
		/// matches stand in for each other, exact matches fall back to a fuzzy type whose band is
		/// 100 to 100 (as the default scheme has it), and repetitions and cross-file repetitions
		/// stand in for each other. An unknown name with a range in it, such as "Match85-94",
		/// counts as a fuzzy band.
		/// </summary>
		public static FuzzyType DetectFuzzyType(string fuzzyTypeSource, int min, int max, FuzzyTypeKit scheme)
		{
			if (scheme == null || string.IsNullOrWhiteSpace(fuzzyTypeSource))
				return null;

			List<FuzzyType> types = scheme.FuzzyTypeKitDetailCollection
				.Where(x => x.FuzzyType != null)
				.Select(x => x.FuzzyType)
				.Distinct()
				.ToList();
			if (types.Count == 0)
				return null;

			string key = Regex.Replace(fuzzyTypeSource.ToLowerInvariant(), @"[\s\-_]", "");
			switch (key)
			{
				case "new":
				case "newbaseline":
				case "newlearnings":
				case "nomatch":
				case "match0":
					return FindByMatch(types, FuzzyTypeMatch.New) ?? FindByMatch(types, FuzzyTypeMatch.NewAt);
				case "newat":
				case "mt":
				case "machinetranslation":
					return FindByMatch(types, FuzzyTypeMatch.NewAt) ?? FindByMatch(types, FuzzyTypeMatch.New);
				case "repeated":
				case "repetition":
				case "repetitions":
					return FindByMatch(types, FuzzyTypeMatch.Repetitions) ?? FindByMatch(types, FuzzyTypeMatch.CrossRepetitions);
				case "crossfile":
				case "crossfilerepeated":
				case "crossfilerepetitions":
					return FindByMatch(types, FuzzyTypeMatch.CrossRepetitions) ?? FindByMatch(types, FuzzyTypeMatch.Repetitions);
				case "context":
				case "incontext":
				case "incontextexact":
				case "contextmatch":
				case "101%":
					return FindByMatch(types, FuzzyTypeMatch.InContext) ?? FindByMatch(types, FuzzyTypeMatch.Perfect);
				case "perfect":
				case "perfectmatch":
				case "102%":
					return FindByMatch(types, FuzzyTypeMatch.Perfect) ?? FindByMatch(types, FuzzyTypeMatch.InContext);
				case "exact":
				case "exactmatch":
				case "100%":
				case "hit100":
					return FindByMatch(types, FuzzyTypeMatch.Exact) ?? FindByBand(types, FuzzyTypeMatch.Fuzzy, 100, 100);
				case "fuzzy":
					return FindByBand(types, FuzzyTypeMatch.Fuzzy, min, max);
				case "internalfuzzy":
					return FindByBand(types, FuzzyTypeMatch.FuzzyInternal, min, max) ?? FindByBand(types, FuzzyTypeMatch.Fuzzy, min, max);
			}

			// The range is read from the name as given, since the key has lost the dash between
			// the limits.
			Match range = Regex.Match(fuzzyTypeSource, @"(\d{1,3})\D+(\d{1,3})");
			if (range.Success)
			{
				int rangeMin = Convert.ToInt32(range.Groups[1].Value);
				int rangeMax = Convert.ToInt32(range.Groups[2].Value);
				return FindByBand(types, FuzzyTypeMatch.Fuzzy, Math.Min(rangeMin, rangeMax), Math.Max(rangeMin, rangeMax));
			}
			return null;
		}

		/// <summary>
		/// The first type of the kind in sort order.
		/// </summary>
		private static FuzzyType FindByMatch(List<FuzzyType> types, FuzzyTypeMatch match)
		{
			return types.Where(x => x.MatchType == match).OrderBy(x => x.SortOrder).FirstOrDefault();
		}

		/// <summary>
		/// Among types of the kind, the narrowest band holding the whole range wins; failing that,
		/// the band holding the upper limit, then the band sharing most of the range. A range of
		/// 0 to 0 (no band given) finds nothing.
		/// </summary>
		private static FuzzyType FindByBand(List<FuzzyType> types, FuzzyTypeMatch match, int min, int max)
		{
			if (min == 0 && max == 0)
				return null;
			if (min > max)
			{
				int swap = min;
				min = max;
				max = swap;
			}

			List<FuzzyType> candidates = types.Where(x => x.MatchType == match).ToList();

			FuzzyType result = candidates
				.Where(x => x.FuzzyBandMin <= min && x.FuzzyBandMax >= max)
				.OrderBy(x => x.FuzzyBandMax - x.FuzzyBandMin)
				.FirstOrDefault();
			if (result != null)
				return result;

			result = candidates
				.Where(x => x.FuzzyBandMin <= max && x.FuzzyBandMax >= max)
				.OrderBy(x => x.FuzzyBandMax - x.FuzzyBandMin)
				.FirstOrDefault();
			if (result != null)
				return result;

			return candidates
				.Select(x => new { Type = x, Overlap = Math.Min(x.FuzzyBandMax, max) - Math.Max(x.FuzzyBandMin, min) })
				.Where(x => x.Overlap >= 0)
				.OrderByDescending(x => x.Overlap)
				.Select(x => x.Type)
				.FirstOrDefault();
		}
	}
}
