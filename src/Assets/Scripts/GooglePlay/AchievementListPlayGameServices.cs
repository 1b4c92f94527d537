/*
 * Gathers fifteen achievement identifiers as static read-only strings, so code can name an
 * achievement by field instead of repeating the literal.
 */
using System;

/// <summary>
/// With only System imported, Object here resolves to System.Object, not the Unity object type.
/// </summary>
public class AchievementList : Object
{
		/// <summary>
		/// Because these fields are static readonly rather than const, each is set once when the
		/// type initializes and cannot be reassigned afterwards.
		/// </summary>
		public static readonly String kItBeginsID = "ACHIEVEMENT_ID_IT_BEGINS";
		public static readonly String kSavingDaylightID = "ACHIEVEMENT_ID_SAVING_DAYLIGHT";
		public static readonly String kVictorieuxID = "ACHIEVEMENT_ID_VICTORIEUX";
		public static readonly String kVictoriousID = "ACHIEVEMENT_ID_VICTORIOUS";
		public static readonly String kWarlordID = "ACHIEVEMENT_ID_WARLORD";
		public static readonly String kAGoodBattleID = "ACHIEVEMENT_ID_A_GOOD_BATTLE";
		public static readonly String kForFrenchGloryID = "ACHIEVEMENT_ID_FOR_FRENCH_GLORY";
		public static readonly String kForEnglishGloryID = "ACHIEVEMENT_ID_FOR_ENGLISH_GLORY";
		/// <summary>
		/// Unlike its neighbours, this field name has no ID suffix, though its string follows the
		/// same ACHIEVEMENT_ID_ pattern.
		/// </summary>
		public static readonly String kTechnologicallyAdvanced = "ACHIEVEMENT_ID_TECHNOLOGICALLY_ADVANCED";
		public static readonly String kLumberBaronID = "ACHIEVEMENT_ID_LUMBER_BARON";
		public static readonly String kChampionsChampionID = "ACHIEVEMENT_ID_CHAMPIONS_CHAMPION";
		public static readonly String kAirSuperiorityID = "ACHIEVEMENT_ID_AIR_SUPERIORITY";
		public static readonly String k49ErID = "ACHIEVEMENT_ID_49ER";
		public static readonly String kWellFedTroopsID = "ACHIEVEMENT_ID_WELL_FED_TROOPS";
		public static readonly String kPaulBunyanID = "ACHIEVEMENT_ID_PAUL_BUNYAN";

}
