/*
 * Maps integer goon type ids to a colour group, a kind, an explosion tint, a sprite name and an
 * animation library name, and decides whether two blocks match. Ids 2-41 form four runs of ten
 * (standard, anti-gravity, bomb, colour-change), each run listing the ten colours in the same
 * order. So an id is 2 plus the colour's position plus ten times the run's position.
 * GetMatchingTypes holds the colour grouping; GetBaseGoonType takes its first entry and IsMatched
 * searches it. The two dark pink groups stay apart for matching and tint but share sprite and
 * animation names.
 */
using UnityEngine;

  public class GoonTypes { 

    /// <summary>
    /// Standard run, 2-11; each later run repeats this colour order, e.g. ORANGE is second, so
    /// ORANGE_STANDARD is 3 and ORANGE_COLOURCHANGE is 3 + 30 = 33.
    /// </summary>
    public const int RED_STANDARD = 2;
    public const int ORANGE_STANDARD = 3;
    public const int YELLOW_STANDARD = 4;
    public const int GREEN_STANDARD = 5;
    public const int LIGHT_BLUE_STANDARD = 6;
    public const int BLUE_STANDARD = 7;
    public const int DARK_BLUE_STANDARD = 8;
    public const int DARK_PINK_STANDARD = 9;
    /// <summary>
    /// A second dark pink colour with its own group; it does not match DARK_PINK_STANDARD in
    /// GetMatchingTypes.
    /// </summary>
    public const int DARK_PINK_STANDARD_2 = 10;
    public const int PINK_STANDARD = 11;

    /// <summary>
    /// Anti-gravity run, each id ten above its standard form: RED_ANTIGRAV is 2 + 10 = 12.
    /// </summary>
    public const int RED_ANTIGRAV = 12;
    public const int ORANGE_ANTIGRAV = 13;
    public const int YELLOW_ANTIGRAV = 14;
    public const int GREEN_ANTIGRAV = 15;
    public const int LIGHT_BLUE_ANTIGRAV = 16;
    public const int BLUE_ANTIGRAV = 17;
    public const int DARK_BLUE_ANTIGRAV = 18;
    public const int DARK_PINK_ANTIGRAV = 19;
    public const int DARK_PINK_ANTIGRAV_2 = 20;
    public const int PINK_ANTIGRAV = 21;

    /// <summary>
    /// Bomb run, twenty above standard; IsBomb tests exactly these ten ids.
    /// </summary>
    public const int RED_BOMB = 22;
    public const int ORANGE_BOMB = 23;
    public const int YELLOW_BOMB = 24;
    public const int GREEN_BOMB = 25;
    public const int LIGHT_BLUE_BOMB = 26;
    public const int BLUE_BOMB = 27;
    public const int DARK_BLUE_BOMB = 28;
    public const int DARK_PINK_BOMB = 29;
    public const int DARK_PINK_BOMB_2 = 30;
    public const int PINK_BOMB = 31;

    /// <summary>
    /// Colour-change run, thirty above standard, ending the id range at 41.
    /// </summary>
    public const int RED_COLOURCHANGE = 32;
    public const int ORANGE_COLOURCHANGE = 33;
    public const int YELLOW_COLOURCHANGE = 34;
    public const int GREEN_COLOURCHANGE = 35;
    public const int LIGHT_BLUE_COLOURCHANGE = 36;
    public const int BLUE_COLOURCHANGE = 37;
    public const int DARK_BLUE_COLOURCHANGE = 38;
    public const int DARK_PINK_COLOURCHANGE = 39;
    public const int DARK_PINK_COLOURCHANGE_2 = 40;
    public const int PINK_COLOURCHANGE = 41;

    public static int GetBaseGoonType(int sourceType) {

      // Index 0 of every group is the standard form, so BLUE_BOMB (27) gives BLUE_STANDARD (7). An
      // id outside 2-41 makes GetMatchingTypes return null, and indexing that throws a
      // NullReferenceException.
      return GetMatchingTypes(sourceType)[0];
    }

    public static int[] GetMatchingTypes(int sourceType) {

      // Each case list gathers one colour's four ids, so any of them yields the same group. The
      // array order is standard, colour-change, anti-gravity, bomb, which is not numeric order. A
      // new array is built on every call, so a caller that changes its copy affects no other
      // caller.
      switch(sourceType) {
        
          case RED_STANDARD:
          case RED_ANTIGRAV:
          case RED_BOMB:
          case RED_COLOURCHANGE:
          // The same four-entry order holds for every colour below, so index 1 is always the
          // colour-change form, 2 the anti-gravity form and 3 the bomb form.
          return new int[] { RED_STANDARD, RED_COLOURCHANGE, RED_ANTIGRAV, RED_BOMB };

          case ORANGE_STANDARD:
          case ORANGE_ANTIGRAV:
          case ORANGE_BOMB:
          case ORANGE_COLOURCHANGE:
          return new int[] { ORANGE_STANDARD, ORANGE_COLOURCHANGE, ORANGE_ANTIGRAV, ORANGE_BOMB };

          case YELLOW_STANDARD:
          case YELLOW_ANTIGRAV:
          case YELLOW_BOMB:
          case YELLOW_COLOURCHANGE:
          return new int[] { YELLOW_STANDARD, YELLOW_COLOURCHANGE, YELLOW_ANTIGRAV, YELLOW_BOMB };

          case GREEN_STANDARD:
          case GREEN_ANTIGRAV:
          case GREEN_BOMB:
          case GREEN_COLOURCHANGE:
          return new int[] { GREEN_STANDARD, GREEN_COLOURCHANGE, GREEN_ANTIGRAV, GREEN_BOMB };

          case LIGHT_BLUE_STANDARD:
          case LIGHT_BLUE_ANTIGRAV:
          case LIGHT_BLUE_BOMB:
          case LIGHT_BLUE_COLOURCHANGE:
          return new int[] { LIGHT_BLUE_STANDARD, LIGHT_BLUE_COLOURCHANGE, LIGHT_BLUE_ANTIGRAV, LIGHT_BLUE_BOMB };

          case BLUE_STANDARD:
          case BLUE_ANTIGRAV:
          case BLUE_BOMB:
          case BLUE_COLOURCHANGE:
          return new int[] { BLUE_STANDARD, BLUE_COLOURCHANGE, BLUE_ANTIGRAV, BLUE_BOMB };

          case DARK_BLUE_STANDARD:
          case DARK_BLUE_ANTIGRAV:
          case DARK_BLUE_BOMB:
          case DARK_BLUE_COLOURCHANGE:
          return new int[] { DARK_BLUE_STANDARD, DARK_BLUE_COLOURCHANGE, DARK_BLUE_ANTIGRAV, DARK_BLUE_BOMB };

          case DARK_PINK_STANDARD:
          case DARK_PINK_ANTIGRAV:
          case DARK_PINK_BOMB:
          case DARK_PINK_COLOURCHANGE:
          return new int[] { DARK_PINK_STANDARD, DARK_PINK_COLOURCHANGE, DARK_PINK_ANTIGRAV, DARK_PINK_BOMB };
        
          // The DARK_PINK_*_2 ids form their own group, so DARK_PINK_STANDARD (9) and
          // DARK_PINK_STANDARD_2 (10) are not a match.
          case DARK_PINK_STANDARD_2:
          case DARK_PINK_ANTIGRAV_2:
          case DARK_PINK_BOMB_2:
          case DARK_PINK_COLOURCHANGE_2:
          return new int[] { DARK_PINK_STANDARD_2, DARK_PINK_COLOURCHANGE_2, DARK_PINK_ANTIGRAV_2, DARK_PINK_BOMB_2 };
        
          case PINK_STANDARD:
          case PINK_ANTIGRAV:
          case PINK_BOMB:
          case PINK_COLOURCHANGE:
          return new int[] { PINK_STANDARD, PINK_COLOURCHANGE, PINK_ANTIGRAV, PINK_BOMB };

      }

      // Reached for any id outside 2-41, including 0 and 1; GetBaseGoonType does not check for
      // this null, while IsMatched does.
      return null;
    }

    /// <summary>
    /// Takes a type id, as its callers pass; e.g. 22 is RED_BOMB.
    /// </summary>
    public static bool IsBomb(int goonType) {
      // Same result as testing 22 <= goonType <= 31, since the bomb run is contiguous: GREEN_BOMB
      // (25) is true, GREEN_ANTIGRAV (15) false.
      return goonType == RED_BOMB || goonType == ORANGE_BOMB || goonType == YELLOW_BOMB || goonType == GREEN_BOMB || goonType == LIGHT_BLUE_BOMB || goonType == BLUE_BOMB || goonType == DARK_BLUE_BOMB || goonType == DARK_PINK_BOMB || goonType == DARK_PINK_BOMB_2 || goonType == PINK_BOMB;
    }

    /// <summary>
    /// Also takes a type id, e.g. 12 is RED_ANTIGRAV.
    /// </summary>
    public static bool IsAntiGravity(int goonType) {
      // The run 12-21 is contiguous, so 21 (PINK_ANTIGRAV) is true and 22 is false.
      return goonType == RED_ANTIGRAV || goonType == ORANGE_ANTIGRAV || goonType == YELLOW_ANTIGRAV || goonType == GREEN_ANTIGRAV || goonType == LIGHT_BLUE_ANTIGRAV || goonType == BLUE_ANTIGRAV || goonType == DARK_BLUE_ANTIGRAV || goonType == DARK_PINK_ANTIGRAV || goonType == DARK_PINK_ANTIGRAV_2 || goonType == PINK_ANTIGRAV;
    }

    /// <summary>
    /// Also takes a type id, e.g. 32 is RED_COLOURCHANGE.
    /// </summary>
    public static bool IsColourChange(int goonType) {
      // The run 32-41 is contiguous; with IsBomb and IsAntiGravity, at most one of the three is
      // true for any id, and all three are false for the standard ids 2-11.
      return goonType == RED_COLOURCHANGE || goonType == ORANGE_COLOURCHANGE || goonType == YELLOW_COLOURCHANGE || goonType == GREEN_COLOURCHANGE || goonType == LIGHT_BLUE_COLOURCHANGE || goonType == BLUE_COLOURCHANGE || goonType == DARK_BLUE_COLOURCHANGE || goonType == DARK_PINK_COLOURCHANGE || goonType == DARK_PINK_COLOURCHANGE_2 || goonType == PINK_COLOURCHANGE;
    }

    /// <summary>
    /// Like the Is* checks, this takes a type id; Goon sets it as ExplosionTint with its BlockNumber.
    /// All four forms of a colour share one tint. Any id outside 2-41 falls back to white.
    /// </summary>
    public static Color GetExplosionTint(int goonType) {

      // Components are written as values up to 255 and passed through MathHelper.ByteToUnit before
      // building the Color; the three-argument Unity constructor leaves alpha at 1.
      switch(goonType) {
        
          case RED_STANDARD:
          case RED_ANTIGRAV:
          case RED_BOMB:
          case RED_COLOURCHANGE:
          return new Color(MathHelper.ByteToUnit(255), MathHelper.ByteToUnit(202), MathHelper.ByteToUnit(182));

          case ORANGE_STANDARD:
          case ORANGE_ANTIGRAV:
          case ORANGE_BOMB:
          case ORANGE_COLOURCHANGE:
          return new Color(MathHelper.ByteToUnit(255), MathHelper.ByteToUnit(233), MathHelper.ByteToUnit(161));

          case YELLOW_STANDARD:
          case YELLOW_ANTIGRAV:
          case YELLOW_BOMB:
          case YELLOW_COLOURCHANGE:
          return new Color(MathHelper.ByteToUnit(248), MathHelper.ByteToUnit(255), MathHelper.ByteToUnit(124));

          case GREEN_STANDARD:
          case GREEN_ANTIGRAV:
          case GREEN_BOMB:
          case GREEN_COLOURCHANGE:
          return new Color(MathHelper.ByteToUnit(71), MathHelper.ByteToUnit(255), MathHelper.ByteToUnit(151));

          case LIGHT_BLUE_STANDARD:
          case LIGHT_BLUE_ANTIGRAV:
          case LIGHT_BLUE_BOMB:
          case LIGHT_BLUE_COLOURCHANGE:
          return new Color(MathHelper.ByteToUnit(237), MathHelper.ByteToUnit(229), MathHelper.ByteToUnit(255));

          case BLUE_STANDARD:
          case BLUE_ANTIGRAV:
          case BLUE_BOMB:
          case BLUE_COLOURCHANGE:
          return new Color(MathHelper.ByteToUnit(161), MathHelper.ByteToUnit(162), MathHelper.ByteToUnit(255));

          case DARK_BLUE_STANDARD:
          case DARK_BLUE_ANTIGRAV:
          case DARK_BLUE_BOMB:
          case DARK_BLUE_COLOURCHANGE:
          return new Color(MathHelper.ByteToUnit(166), MathHelper.ByteToUnit(144), MathHelper.ByteToUnit(255));

          case DARK_PINK_STANDARD:
          case DARK_PINK_ANTIGRAV:
          case DARK_PINK_BOMB:
          case DARK_PINK_COLOURCHANGE:
          return new Color(MathHelper.ByteToUnit(255), MathHelper.ByteToUnit(174), MathHelper.ByteToUnit(236));
        
          // The second dark pink group gets its own tint here, though it reuses the DARK_PINK
          // sprite and animation names.
          case DARK_PINK_STANDARD_2:
          case DARK_PINK_ANTIGRAV_2:
          case DARK_PINK_BOMB_2:
          case DARK_PINK_COLOURCHANGE_2:
          return new Color(MathHelper.ByteToUnit(255), MathHelper.ByteToUnit(146), MathHelper.ByteToUnit(181));
        
          case PINK_STANDARD:
          case PINK_ANTIGRAV:
          case PINK_BOMB:
          case PINK_COLOURCHANGE:
          return new Color(MathHelper.ByteToUnit(255), MathHelper.ByteToUnit(218), MathHelper.ByteToUnit(246));

      }

      return Color.white;
    }

    

    /// <summary>
    /// Names are the colour in words, then Goon, then ColourChange, AntiGrav or Bomb for
    /// non-standard kinds, then 0001; e.g. LIGHT_BLUE_ANTIGRAV (16) gives "Light Blue Goon
    /// AntiGrav0001".
    /// </summary>
    public static string GetSpriteName(int goonType) {

      switch(goonType) {

        case RED_STANDARD:
        return "Red Goon0001";

        // Cases here are listed per id, not grouped by colour, so every one of the 40 ids needs
        // its own entry; an id without one falls to the final return.
        case RED_COLOURCHANGE:
        return "Red Goon ColourChange0001";

        case RED_ANTIGRAV:
        return "Red Goon AntiGrav0001";

        case RED_BOMB:
        return "Red Goon Bomb0001";

        case ORANGE_STANDARD:
        return "Orange Goon0001";

        case ORANGE_COLOURCHANGE:
        return "Orange Goon ColourChange0001";

        case ORANGE_ANTIGRAV:
        return "Orange Goon AntiGrav0001";

        case ORANGE_BOMB:
        return "Orange Goon Bomb0001";
     
        case YELLOW_STANDARD:
         return "Yellow Goon0001";

        case YELLOW_COLOURCHANGE:
        return "Yellow Goon ColourChange0001";

        case YELLOW_ANTIGRAV:
        return "Yellow Goon AntiGrav0001";

        case YELLOW_BOMB:
        return "Yellow Goon Bomb0001";
      
        case GREEN_STANDARD:
        return "Green Goon0001";

        case GREEN_COLOURCHANGE:
        return "Green Goon ColourChange0001";

        case GREEN_ANTIGRAV:
        return "Green Goon AntiGrav0001";

        case GREEN_BOMB:
        return "Green Goon Bomb0001";
      
        case LIGHT_BLUE_STANDARD:
        return "Light Blue Goon0001";

        case LIGHT_BLUE_COLOURCHANGE:
        return "Light Blue Goon ColourChange0001";

        case LIGHT_BLUE_ANTIGRAV:
        return "Light Blue Goon AntiGrav0001";

        case LIGHT_BLUE_BOMB:
        return "Light Blue Goon Bomb0001";

        case BLUE_STANDARD:
        return "Blue Goon0001";

        case BLUE_COLOURCHANGE:
        return "Blue Goon ColourChange0001";

        case BLUE_ANTIGRAV:
        return "Blue Goon AntiGrav0001";

        case BLUE_BOMB:
        return "Blue Goon Bomb0001";
     
        case DARK_BLUE_STANDARD:
        return "Dark Blue Goon0001";

        case DARK_BLUE_COLOURCHANGE:
        return "Dark Blue Goon ColourChange0001";

        case DARK_BLUE_ANTIGRAV:
        return "Dark Blue Goon AntiGrav0001";

        case DARK_BLUE_BOMB:
        return "Dark Blue Goon Bomb0001";
      
        case DARK_PINK_STANDARD:
        return "Dark Pink Goon0001";

        case DARK_PINK_COLOURCHANGE:
        return "Dark Pink Goon ColourChange0001";

        case DARK_PINK_ANTIGRAV:
        return "Dark Pink Goon AntiGrav0001";

        case DARK_PINK_BOMB:
        return "Dark Pink Goon Bomb0001";
      
        // The second dark pink ids reuse the DARK_PINK sprite names, so the two groups look alike
        // and differ only in matching and tint.
        case DARK_PINK_STANDARD_2:
        return "Dark Pink Goon0001";

        case DARK_PINK_COLOURCHANGE_2:
        return "Dark Pink Goon ColourChange0001";

        case DARK_PINK_ANTIGRAV_2:
        return "Dark Pink Goon AntiGrav0001";

        case DARK_PINK_BOMB_2:
        return "Dark Pink Goon Bomb0001";
      
        case PINK_STANDARD:
        return "Pink Goon0001";

        case PINK_COLOURCHANGE:
        return "Pink Goon ColourChange0001";

        case PINK_ANTIGRAV:
        return "Pink Goon AntiGrav0001";

        case PINK_BOMB:
        return "Pink Goon Bomb0001";

      }

      // Any id with no case, such as 0 or 42, gets string.Empty.
      return string.Empty;

    }

    /// <summary>
    /// Library names are sa, the colour with spaces removed, Goon, then the kind suffix:
    /// DARK_BLUE_BOMB (28) gives saDarkBlueGoonBomb.
    /// </summary>
    public static string GetAnimLibName(int goonType) {

      switch(goonType) {

        // Covers the same 40 ids as GetSpriteName with the same colour and kind wording, differing
        // only in spacing, the sa prefix and the missing 0001 suffix.
        case RED_STANDARD:
        return "saRedGoon";

        case RED_COLOURCHANGE:
        return "saRedGoonColourChange";

        case RED_ANTIGRAV:
        return "saRedGoonAntiGrav";

        case RED_BOMB:
        return "saRedGoonBomb";

        case ORANGE_STANDARD:
        return "saOrangeGoon";

        case ORANGE_COLOURCHANGE:
        return "saOrangeGoonColourChange";

        case ORANGE_ANTIGRAV:
        return "saOrangeGoonAntiGrav";

        case ORANGE_BOMB:
        return "saOrangeGoonBomb";
     
        case YELLOW_STANDARD:
        return "saYellowGoon";

        case YELLOW_COLOURCHANGE:
        return "saYellowGoonColourChange";

        case YELLOW_ANTIGRAV:
        return "saYellowGoonAntiGrav";

        case YELLOW_BOMB:
        return "saYellowGoonBomb";

        case GREEN_STANDARD:
        return "saGreenGoon";

        case GREEN_COLOURCHANGE:
        return "saGreenGoonColourChange";

        case GREEN_ANTIGRAV:
        return "saGreenGoonAntiGrav";

        case GREEN_BOMB:
        return "saGreenGoonBomb";

        case LIGHT_BLUE_STANDARD:
        return "saLightBlueGoon";

        case LIGHT_BLUE_COLOURCHANGE:
        return "saLightBlueGoonColourChange";

        case LIGHT_BLUE_ANTIGRAV:
        return "saLightBlueGoonAntiGrav";

        case LIGHT_BLUE_BOMB:
        return "saLightBlueGoonBomb";

        case BLUE_STANDARD:
        return "saBlueGoon";

        case BLUE_COLOURCHANGE:
        return "saBlueGoonColourChange";

        case BLUE_ANTIGRAV:
        return "saBlueGoonAntiGrav";

        case BLUE_BOMB:
        return "saBlueGoonBomb";
     
        case DARK_BLUE_STANDARD:
        return "saDarkBlueGoon";

        case DARK_BLUE_COLOURCHANGE:
        return "saDarkBlueGoonColourChange";

        case DARK_BLUE_ANTIGRAV:
        return "saDarkBlueGoonAntiGrav";

        case DARK_BLUE_BOMB:
        return "saDarkBlueGoonBomb";
     
        case DARK_PINK_STANDARD:
        return "saDarkPinkGoon";

        case DARK_PINK_COLOURCHANGE:
        return "saDarkPinkGoonColourChange";

        case DARK_PINK_ANTIGRAV:
        return "saDarkPinkGoonAntiGrav";

        case DARK_PINK_BOMB:
        return "saDarkPinkGoonBomb";
      
        // Shared with DARK_PINK, as in GetSpriteName.
        case DARK_PINK_STANDARD_2:
        return "saDarkPinkGoon";

        case DARK_PINK_COLOURCHANGE_2:
        return "saDarkPinkGoonColourChange";

        case DARK_PINK_ANTIGRAV_2:
        return "saDarkPinkGoonAntiGrav";

        case DARK_PINK_BOMB_2:
        return "saDarkPinkGoonBomb";
      
        case PINK_STANDARD:
        return "saPinkGoon";

        case PINK_COLOURCHANGE:
        return "saPinkGoonColourChange";

        case PINK_ANTIGRAV:
        return "saPinkGoonAntiGrav";

        case PINK_BOMB:
        return "saPinkGoonBomb";

      }
      // Unknown ids fall back to string.Empty, as in GetSpriteName.
      return string.Empty;
    }

    /// <summary>
    /// Two blocks match when their types share a colour group, whatever their kinds; because the
    /// groups do not overlap, swapping the arguments gives the same result.
    /// </summary>
    public static bool IsMatched(Block firstBlock, Block secondBlock) {

      // GoonIndex is taken as one less than the type id, so GoonIndex 1 is read as RED_STANDARD
      // (2).
      var matchedTypes = GetMatchingTypes(firstBlock.GoonIndex + 1);

      // Both a null group from an unknown first type and a second type outside the group end in
      // false. For example, GoonIndex values 1 and 21 give ids 2 and 22, RED_STANDARD and
      // RED_BOMB, which match.
      if(matchedTypes != null && System.Array.IndexOf(matchedTypes, (secondBlock.GoonIndex + 1)) != -1) {
        return true;
      }

      return false;
    }

    
  }
