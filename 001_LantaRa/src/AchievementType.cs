/// <summary>
/// The game's achievements. Statistics indexes its done flags and its mk_afStatsLimit array with
/// (int)AchievementType, so the values follow that array: the ones with a limit there sit at its
/// index (collectables 2-6, secret areas 8, portals 11, rain 12, the 10 miles walked 14, swim 16,
/// moon 17, deaths 18) and the ones without a numeric maximum take the -1 slots.
/// </summary>
public enum AchievementType
{
    DIE_BEGIN = 0,
    RIDE_ETERNAL = 1,
    CATCH_COLLECTIBLE_LEVEL_1 = 2,
    CATCH_COLLECTIBLE_LEVEL_2a = 3,
    CATCH_COLLECTIBLE_LEVEL_3 = 4,
    CATCH_COLLECTIBLE_LEVEL_4 = 5,
    CATCH_COLLECTIBLE_LEVEL_2b = 6,
    CATCH_COLLECTIBLE_LEVEL_5 = 7,
    ALL_SECRETS_AREAS = 8,
    WALK_IN_SKATEPARK = 9,
    FALL_FROM_HIGHT = 10,
    USE_PORTALS = 11,
    RAIN_FOREVER = 12,
    GOD_SPEED = 13,
    WALK_FOR_MILES = 14,
    FINAL_BOSS_TWICE = 15,
    SWIM_FOR_TIME = 16,
    PLAY_BY_NIGHT = 17,
    DIE_MANY_TIMES = 18
}
