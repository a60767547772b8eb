/*
 * Backs achievements and leaderboards with Google Play Games through Unity's Social API, mapping
 * the game's enum values to service ids through two lookup tables. Login authenticates and then
 * caches the player's achievement list. SetAchievementProgress uses that cache to tell when a
 * report is the one that unlocks something, and raises AchievementUnlockedEvent then. The list UIs
 * log in on demand behind a native progress dialog, while submissions are dropped while signed
 * out. A login still unanswered when the app pauses is started again on resume with the same
 * callback, tracked through _isLoggingIn and _loginCallback.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using Prime31;
using System.Collections.Generic;

public class GooglePlayGamesAchievements : IPlatformAchievements
{
    /// <summary>
    /// Filled by LoadAchievements after a successful sign-in and null until then.
    /// </summary>
    private IAchievement[] _achievements;
    /// <summary>
    /// True from the start of an Authenticate call until its callback runs; OnApplicationPause
    /// reads it to retry the login on resume.
    /// </summary>
    private bool _isLoggingIn;
    /// <summary>
    /// Callback of the login in progress, kept so that a retry on resume still answers the original
    /// caller.
    /// </summary>
    private System.Action<bool> _loginCallback;

    /// <summary>
    /// Maps achievement types to service ids; an enum value missing here maps to an empty id in
    /// GetAchievementId.
    /// </summary>
    private Dictionary<AchievementType, string> AndroidAchievementIdTable = new Dictionary<AchievementType, string>
    {
        { AchievementType.Watched_The_Credits, GPGSIds.achievement_play_the_initial_short_credits },
        { AchievementType.Turned_Off_The_Music, GPGSIds.achievement_turn_off_the_music },
        { AchievementType.Unlock_A_Lock_For_The_First_Time, GPGSIds.achievement_unlock_a_lock_for_the_first_time },
        { AchievementType.Die_In_3_Different_Ways, GPGSIds.achievement_die_in_3_different_ways },
        { AchievementType.Finished_All_Levels, GPGSIds.achievement_beat_the_first_main_story_part_with_all_orbs },
        { AchievementType.Unlock_All_Locks_On_The_Map, GPGSIds.achievement_unlock_all_locks },
        { AchievementType.Pickup_All_Orbs_In_All_Levels, GPGSIds.achievement_get_all_orbs },
        { AchievementType.Pickup_Magnet_10_Times, GPGSIds.achievement_use_a_magnet_power_up_10_times },
        { AchievementType.Found_All_Bonus_Levels, GPGSIds.achievement_find_all_hidden_bonus_levels },
        { AchievementType.Die_100_Times, GPGSIds.achievement_die_100_times },
        { AchievementType.Pickup_Diamond_10_Times, GPGSIds.achievement_collect_10_diamonds },
        { AchievementType.Pickup_Diamond_100_Times, GPGSIds.achievement_collect_100_diamonds },
        { AchievementType.Pickup_Diamond_1000_Times, GPGSIds.achievement_collect_1000_diamonds },
        { AchievementType.Use_Bumper_Planet_100_Times, GPGSIds.achievement_use_the_bounce_planet_100_times },
        { AchievementType.Shoot_Cannon_200_Times, GPGSIds.achievement_get_launched_200_times_from_the_cannon },
        { AchievementType.Complete_Puzzle_Planet_50_Times, GPGSIds.achievement_complete_50_puzles },
        { AchievementType.Use_Energy_Planet_250_Times, GPGSIds.achievement_use_the_energy_planet_250_times },
        { AchievementType.Skipped_The_Comic, GPGSIds.achievement_skip_the_intro },
        { AchievementType.Completed_Adventure_At_100_Percent, GPGSIds.achievement_complete_the_first_main_story_part_at_100_percent },
        { AchievementType.Pickup_Diamond_5000_Times, GPGSIds.achievement_collect_5000_diamonds }
    };

    /// <summary>
    /// Maps leaderboard enum values to service ids; an unlisted value maps to an empty id in
    /// GetLeaderboardId.
    /// </summary>
    private Dictionary<LeaderboardId, string> androidLeaderboards = new Dictionary<LeaderboardId, string>
    {
        { LeaderboardId.high_score_first_adventure, GPGSIds.leaderboard_high_score_first_adventure },
        { LeaderboardId.all_time_score, GPGSIds.leaderboard_all_time_score},
        { LeaderboardId.time_attack_first_adventure__ , GPGSIds.leaderboard_time_attack_first_adventure__},
        { LeaderboardId.first_steps__best_time, GPGSIds.leaderboard_first_steps__best_time },
        { LeaderboardId.reach_out_for_the_stars__best_time, GPGSIds.leaderboard_reach_out_for_the_stars__best_time },
        { LeaderboardId.getting_your_feet_wet__best_time, GPGSIds.leaderboard_getting_your_feet_wet__best_time },
        { LeaderboardId.no_more_pillows__best_time, GPGSIds.leaderboard_no_more_pillows__best_time },
        { LeaderboardId.slalom_three_times__best_time, GPGSIds.leaderboard_slalom_three_times__best_time },
        { LeaderboardId.yellow_brick_road__best_time, GPGSIds.leaderboard_yellow_brick_road__best_time },
        { LeaderboardId.dont_get_hurt__best_time, GPGSIds.leaderboard_dont_get_hurt__best_time },
        { LeaderboardId.gotta_collect_them_all__best_time, GPGSIds.leaderboard_gotta_collect_them_all__best_time },
        { LeaderboardId.i_dont_have_the_powerrr__best_time, GPGSIds.leaderboard_i_dont_have_the_powerrr__best_time },
        { LeaderboardId.time_to_get_juiced__best_time, GPGSIds.leaderboard_time_to_get_juiced__best_time },
        { LeaderboardId.the_great_farini__best_tim, GPGSIds.leaderboard_the_great_farini__best_time },
        { LeaderboardId.grab_m_while_you_can__best_tim, GPGSIds.leaderboard_grab_m_while_you_can__best_time },
        { LeaderboardId.blow_me_away__best_time, GPGSIds.leaderboard_blow_me_away__best_time },
        { LeaderboardId.straight_cannon_angles__best_time, GPGSIds.leaderboard_straight_cannon_angles__best_time },
        { LeaderboardId.the_cave__best_time, GPGSIds.leaderboard_the_cave__best_time },
        { LeaderboardId.pieces_of_the_puzzle__best_time, GPGSIds.leaderboard_pieces_of_the_puzzle__best_time },
        { LeaderboardId.spin_wisely_blasts__best_time, GPGSIds.leaderboard_spin_wisely_blasts__best_time },
        { LeaderboardId.crash_into_me__best_time, GPGSIds.leaderboard_crash_into_me__best_time },
        { LeaderboardId.mind_the_gap__best_time, GPGSIds.leaderboard_mind_the_gap__best_time },
        { LeaderboardId.pink_cannon_fire__best_time, GPGSIds.leaderboard_pink_cannon_fire__best_time },
        { LeaderboardId.blast_away_maze__best_time, GPGSIds.leaderboard_blast_away_maze__best_time },
        { LeaderboardId.white_bumper_mania__best_time, GPGSIds.leaderboard_white_bumper_mania__best_time },
        { LeaderboardId.make_a_choice__best_time, GPGSIds.leaderboard_make_a_choice__best_time },
        { LeaderboardId.focus_alien_san__best_time, GPGSIds.leaderboard_focus_alien_san__best_time },
        { LeaderboardId.slalom_six_times__best_time, GPGSIds.leaderboard_slalom_six_times__best_time },
        { LeaderboardId.locked__best_tim, GPGSIds.leaderboard_locked__best_time },
        { LeaderboardId.side_trapped__best_time, GPGSIds.leaderboard_side_trapped__best_time },
        { LeaderboardId.double_lock_crossroad__best_time, GPGSIds.leaderboard_double_lock_crossroad__best_time },
        { LeaderboardId.diamond_blaster__best_time, GPGSIds.leaderboard_diamond_blaster__best_time },
        { LeaderboardId.the_other_side__best_time, GPGSIds.leaderboard_the_other_side__best_time },
        { LeaderboardId.blue_lagoon_orbital__best_time, GPGSIds.leaderboard_blue_lagoon_orbital__best_time },
        { LeaderboardId.two_way_traffic__best_time, GPGSIds.leaderboard_two_way_traffic__best_time },
        { LeaderboardId.the_piano_man__best_time, GPGSIds.leaderboard_the_piano_man__best_time },
        { LeaderboardId.orange_cannon_move__best_tim, GPGSIds.leaderboard_orange_cannon_move__best_time },
        { LeaderboardId.bouncing_is_free__best_time, GPGSIds.leaderboard_bouncing_is_free__best_time },
        { LeaderboardId.greeny_purple_uranium__best_tim, GPGSIds.leaderboard_greeny_purple_uranium__best_time },
        { LeaderboardId.triple_door_road__best_time, GPGSIds.leaderboard_triple_door_road__best_time },
        { LeaderboardId.dark_red_bumpers__best_time, GPGSIds.leaderboard_dark_red_bumpers__best_time },
        { LeaderboardId.orange_star_road__best_time, GPGSIds.leaderboard_orange_star_road__best_time },
        { LeaderboardId.far_far_far_away__best_time, GPGSIds.leaderboard_far_far_far_away__best_time },
        { LeaderboardId.stars_and_diamonds__best_tim, GPGSIds.leaderboard_stars_and_diamonds__best_time },
        { LeaderboardId.strongbox_txtl60__best_tim, GPGSIds.leaderboard_strongbox_txtl60__best_time },
        { LeaderboardId.slalom_nine_times__best_time, GPGSIds.leaderboard_slalom_nine_times__best_time },
        { LeaderboardId.unlock_the_rainbow__best_time, GPGSIds.leaderboard_unlock_the_rainbow__best_time },
        { LeaderboardId.big_bouncing_pillows__best_tim, GPGSIds.leaderboard_big_bouncing_pillows__best_time },
        { LeaderboardId.try_the_other_way__best_time, GPGSIds.leaderboard_try_the_other_way__best_time },
        { LeaderboardId.melicio_sergio_de_bel__best_time, GPGSIds.leaderboard_melicio_sergio_de_bel__best_time }
    };

    public GooglePlayGamesAchievements()
    {
        // Activating the Play Games platform makes it Social.Active, which the Social calls below
        // go through.
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    public event AchievementUnlocked AchievementUnlockedEvent;

    void Login(System.Action<bool> callback = null)
    {
        // When the player is already signed in, the callback answers true at once and the cached
        // achievements are not reloaded.
        if (!Social.localUser.authenticated)
        {
            _loginCallback = callback;
            _isLoggingIn = true;
            Social.localUser.Authenticate((bool success) =>
            {
                // A login started again on resume makes two of these; only the first to finish
                // answers.
                if (!_isLoggingIn)
                    return;

                if (success)
                {
                    // The callback waits for the achievement list, so a caller told true finds
                    // _achievements already filled.
                    Social.LoadAchievements((achs) =>
                    {
                        _achievements = achs;

                        if (callback != null)
                            callback(true);
                    });
                }
                else
                {
                    if (callback != null)
                        callback(false);
                }

                // These are cleared as soon as Authenticate answers, which can be before
                // LoadAchievements returns, so a resume in that gap does not start another login.
                _loginCallback = null;
                _isLoggingIn = false;
            });
        }
        else
        {
            if (callback != null)
                callback(true);
        }
    }

    public string GetAchievementId(AchievementType id)
    {
        // Unmapped types yield an empty string rather than throwing.
        if (AndroidAchievementIdTable.ContainsKey(id))
        {
            return AndroidAchievementIdTable[id];
        }
        return string.Empty;
    }

    public string GetLeaderboardId(LeaderboardId id)
    {
        if (androidLeaderboards.ContainsKey(id))
        {
            return androidLeaderboards[id];
        }
        return string.Empty;
    }

    public void Reset()
    {
        // Sets every achievement type to 0 through SetAchievementProgress, so nothing is sent
        // while signed out.
        string[] achievementNames = System.Enum.GetNames(typeof(AchievementType));

        for (int i = 0; i < achievementNames.Length; i++)
        {
            SetAchievementProgress((AchievementType)System.Enum.Parse(typeof(AchievementType), achievementNames[i]), 0);
        }
    }

    public void SetAchievementProgress(AchievementType achievement, float normalisedProgress)
    {
        // While signed out, the report is dropped without being queued.
        if (Social.localUser.authenticated)
        {
            // Until LoadAchievements returns, _achievements is null even when authenticated: the
            // loop is skipped and the progress is still reported below.
            for (int i = 0; _achievements != null && i < _achievements.Length; i++)
            {
                IAchievement ach = _achievements[i];
                // Cached entries are matched by service id, so a type with no table entry matches
                // nothing.
                if (ach.id == GetAchievementId(achievement))
                {
                    // percentCompleted uses a 0 to 100 scale while normalisedProgress uses 0 to 1.
                    // An unlock is a report of 1 or more against a cached value under 100.
                    bool isAlreadyUnlocked = ach.percentCompleted >= 100;
                    bool isSurelyUnlocked = !isAlreadyUnlocked && normalisedProgress >= 1;

                    // The cached value is set to 100 before the event fires, so a second report of
                    // 1 does not raise the event again.
                    if (isSurelyUnlocked)
                    {
                        //achievement unlocked
                        _achievements[i].percentCompleted = 100;

                        if (AchievementUnlockedEvent != null)
                            AchievementUnlockedEvent(achievement);
                    }
                    break;
                }
            }

            // Progress is sent as a percentage, so 0.25 becomes 25. It is sent whether or not a
            // cached entry matched, and a failed send is only logged.
            Social.Active.ReportProgress(GetAchievementId(achievement), normalisedProgress * 100, (bool succes) => { if (!succes) Debug.LogError("Submitting achievement progress to " + achievement + " FAILED."); });
        }
    }

    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.Active.ShowAchievementsUI();
        }
        else
        {
            // The dialog stays up during sign-in and is hidden on either result;
            // OnApplicationPause also hides it when the app pauses.
            EtceteraAndroid.showProgressDialog("Retrieving Achievements", "Loading, please wait...");

            Login((success) =>
            {
                if (success)
                    Social.Active.ShowAchievementsUI();
                EtceteraAndroid.hideProgressDialog();
            });
        }
    }

    public void ShowLeaderboard(LeaderboardId leaderboard)
    {
        if (Social.localUser.authenticated)
        {
            // Unlike the other UI methods, this one never logs in, so it does nothing while signed
            // out.
            PlayGamesPlatform.Instance.ShowLeaderboardUI(GetLeaderboardId(leaderboard));
        }
    }

    public void ShowLeaderboards()
    {
        if (Social.localUser.authenticated)
        {
            Social.Active.ShowLeaderboardUI();
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Retrieveing Leaderboards", "Loading, please wait...");

            Login((success) =>
            {
                if (success)
                    Social.Active.ShowLeaderboardUI();
                EtceteraAndroid.hideProgressDialog();
            });
        }
    }

    public void SubmitScore(LeaderboardId leaderboard, int score)
    {
        if (Social.localUser.authenticated)
        {
            // Scores are submitted only while signed in; a failed submit is logged and not
            // retried.
            Social.Active.ReportScore(score, GetLeaderboardId(leaderboard), (bool succes) => { if (!succes) Debug.LogError("Submitting score to " + leaderboard + " FAILED."); });
        }
    }

    public void SubmitTime(LeaderboardId leaderboard, float seconds)
    {
        if (Social.localUser.authenticated)
        {
            // Times go to the service as whole milliseconds: 12.5 seconds becomes 12500, and any
            // fraction of a millisecond is cut off by the int cast.
            long ticks = (int)(seconds * 1000);
            Social.Active.ReportScore(ticks, GetLeaderboardId(leaderboard), (bool succes) => { if (!succes) Debug.LogError("Submitting time to " + leaderboard + " FAILED."); });
        }
    }

    public void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            // Pausing hides any progress dialog left up by ShowAchievements or ShowLeaderboards.
            EtceteraAndroid.hideProgressDialog();
        }

        // On resume, a login that never answered is started again with the saved callback.
        if(!isPaused && _isLoggingIn)
        {
            Login(_loginCallback);
        }
    }
}
