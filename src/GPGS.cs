/*
 * Holds seven achievement ID strings for the Google Play Games plugin as const fields; because
 * they are const, their values are copied into the code that reads them at compile time.
 */
using UnityEngine;
using GooglePlayGames;

public static class GPGS
{
	public const string achievement_to_meet_fatal_teammates = "ACHIEVEMENT_ID_PLACEHOLDER_1";
	public const string achievement_money_is_the_best_in_the_world = "ACHIEVEMENT_ID_PLACEHOLDER_2";
	public const string achievement_entrylevel_escape = "ACHIEVEMENT_ID_PLACEHOLDER_3";
	public const string achievement_soul_is_just_power = "ACHIEVEMENT_ID_PLACEHOLDER_4";
	public const string achievement_hope_that_story_plot_is_more_interesting = "ACHIEVEMENT_ID_PLACEHOLDER_5";
	public const string achievement_give_it_to_me_regardless_of_position = "ACHIEVEMENT_ID_PLACEHOLDER_6";
	public const string achievement_encounter_mega_monsters = "ACHIEVEMENT_ID_PLACEHOLDER_7";
}
