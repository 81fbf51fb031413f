/*
 * Points NGUI reference atlases and fonts at resolution-specific replacements when a scene wakes.
 * Awake picks an hd or sd folder from screen height, loads the reference fonts, then asks
 * Job.GetTypeFromLevelName for the level's job type. For NONE the scene name selects which
 * reference atlases to load and redirect; otherwise the job type does. Each reference is loaded
 * from Resources into a field before it is pointed at its replacement, so the Load and Set methods
 * of a path must run in that order. GetRefAtlases lets other code read back the job atlas loaded
 * for the current scene.
 */
using UnityEngine;
using System;
using System.Text;

/**
 * This script is used to swap in / out legacy atlases for NGUI drawcall reduction. 
 * 
 * The substituion requires the sprites to atlases to exist in the same location on both atlases.
 * 
 * Atlases are loaded based on level.
 *
**/

public class SwapAtlases : MonoBehaviour
{
  /// <summary>
  /// Base names of the five reference fonts; each also names the replacement font prefab, with the
  /// resolution added by GetReplacementPath.
  /// </summary>
  const string FONT_WHITE_NAME = "font_white";
  const string FONT_SCORE_NAME = "font_bigScore";
  const string FONT_GOLD_NAME = "font_gold";
  const string FONT_PROMO_NAME = "font_promo";
  const string FONT_LEGAL_NAME = "font_legal";

  /// <summary>
  /// One atlas per job type. The same pairing of job type to name appears in LoadRefAtlases,
  /// GetRefAtlases and SetAtlases, so a new job type needs a case in all three.
  /// </summary>
  const string ATLAS_AIRPLANE_NAME = "atlas_airplane";
  const string ATLAS_ARCTIC_NAME = "atlas_arctic";
  const string ATLAS_CHASE_NAME = "atlas_chase";
  const string ATLAS_COASTGUARD_NAME = "atlas_coastguard";
  const string ATLAS_EMERGENCY_NAME = "atlas_emergency";
  const string ATLAS_FIRE_NAME = "atlas_fire";
  const string ATLAS_RACER_NAME = "atlas_racer";
  const string ATLAS_RAID_NAME = "atlas_raid";
  const string ATLAS_TRAIN_NAME = "atlas_train";
  const string ATLAS_SWAMP_NAME = "atlas_swamp";
  const string ATLAS_DRAGRACE_NAME = "atlas_dragrace";
  const string ATLAS_DEMOLITION_NAME = "atlas_demolition";
  const string ATLAS_TREASUREHUNTER_NAME = "atlas_treasurehunter";
  const string ATLAS_SPACE_NAME = "atlas_space";
  const string ATLAS_DIVERRESCUE_NAME = "atlas_diverrescue";
  const string ATLAS_FIREHELICOPTER_NAME = "atlas_firehelicopter";

  /// <summary>
  /// Atlases chosen by scene name rather than job type. The exceptions are minigames and tutorial,
  /// which every job scene also uses, and fonts, which every scene loads.
  /// </summary>
  const string ATLAS_FONTS_NAME = "atlas_font";
  const string ATLAS_BUILDABLES_NAME = "atlas_buildables";
  const string ATLAS_CITY_NAME = "atlas_city";
  const string ATLAS_JOBS_NAME = "atlas_jobs";
  const string ATLAS_LOADING_NAME = "atlas_loading";
  const string ATLAS_MINIGAMES_NAME = "atlas_minigames";
  const string ATLAS_MISSIONS_NAME = "atlas_missions";
  const string ATLAS_PLAZA_NAME = "atlas_plaza";
  const string ATLAS_PROMO_NAME = "atlas_promo";
  const string ATLAS_SHOWROOM_NAME = "atlas_showroom";
  const string ATLAS_TUTORIAL_NAME = "atlas_tutorial";
  const string ATLAS_CITYHUB_NAME = "atlas_cityhub";
  const string ATLAS_SCANNER_NAME = "atlas_scanner";
  const string ATLAS_KILLSWITCH_NAME = "atlas_killswitch";

  // lazy references - so we can type a ref atlas only once
  UIFont m_font_white_ref;
  UIFont m_font_score_ref;
  UIFont m_font_gold_ref;
  UIFont m_font_legal_ref;
  UIFont m_font_promo_ref;

  /// <summary>
  /// Per-job reference atlases; Awake loads at most one of these, the one for the current job type,
  /// so the rest stay null.
  /// </summary>
  UIAtlas m_atlas_airplane_ref;
  UIAtlas m_atlas_arctic_ref;
  UIAtlas m_atlas_chase_ref;
  UIAtlas m_atlas_coastguard_ref;
  UIAtlas m_atlas_emergency_ref;
  UIAtlas m_atlas_fire_ref;
  UIAtlas m_atlas_racer_ref;
  UIAtlas m_atlas_raid_ref;
  UIAtlas m_atlas_train_ref;
  UIAtlas m_atlas_swamp_ref;
  UIAtlas m_atlas_dragrace_ref;
  UIAtlas m_atlas_demolition_ref;
  UIAtlas m_atlas_treasurehunter_ref;
  UIAtlas m_atlas_space_ref;
  UIAtlas m_atlas_diverrescue_ref;
  UIAtlas m_atlas_firehelicopter_ref;

  /// <summary>
  /// Scene-level reference atlases; each stays null unless the scene name or job type selects it in
  /// LoadRefAtlases.
  /// </summary>
  UIAtlas m_atlas_fonts_ref;
  UIAtlas m_atlas_buildables_ref;
  UIAtlas m_atlas_city_ref;
  UIAtlas m_atlas_jobs_ref;
  UIAtlas m_atlas_loading_ref;
  UIAtlas m_atlas_minigames_ref;
  UIAtlas m_atlas_missions_ref;
  UIAtlas m_atlas_plaza_ref;
  UIAtlas m_atlas_promo_ref;
  UIAtlas m_atlas_showroom_ref;
  UIAtlas m_atlas_tutorial_ref;
  UIAtlas m_atlas_cityhub_ref;
  UIAtlas m_atlas_scanner_ref;
  UIAtlas m_atlas_killswitch_ref;

  /// <summary>
  /// Either "hd" or "sd" after Awake; it names both the folder and the suffix in replacement paths.
  /// </summary>
  string m_resolution = string.Empty;

  /// <summary>
  /// For example, a screen 1080 pixels high selects "hd" and one 720 high selects "sd"; the choice
  /// must come before SetAtlases, which reads it through GetReplacementPath.
  /// </summary>
  void Awake()
  {
    // Set the atlas folder depending on the screen res
    m_resolution = Screen.height >= 1080 ? "hd" : "sd";

    // load fonts (once!)
    loadRefFonts();

    // Handle game levels
    string name = Application.loadedLevelName;
    // A level name that maps to no job type falls back to the string overloads, which test the
    // scene name itself.
    JobType type = Job.GetTypeFromLevelName(name);

    if (type == JobType.NONE)
    {
      LoadRefAtlases(name);
      SetAtlases(name);
    }
    else
    {
      LoadRefAtlases(type);
      SetAtlases(type);
    }
  }

  /// <summary>
  /// Builds the Resources path of a reference asset; for example, "atlas_city" gives
  /// "Atlases/ref/atlas_city_ref". The path is the same at every resolution, so the method can be
  /// static.
  /// </summary>
  static string GetRefPath(string atlasName)
  {
    StringBuilder sb = new StringBuilder(string.Empty);
    sb.Append("Atlases/ref/");
    sb.Append(atlasName);
    sb.Append("_ref");
    return sb.ToString();
  }

  /// <summary>
  /// Builds the Resources path of a replacement prefab from m_resolution; for example, "atlas_city"
  /// in hd gives "Atlases/hd/atlas_city_hd".
  /// </summary>
  string GetReplacementPath(string atlasName)
  {
    StringBuilder sb = new StringBuilder(string.Empty);
    sb.Append("Atlases/");
    sb.Append(m_resolution);
    sb.Append("/");
    sb.Append(atlasName);
    sb.Append("_");
    sb.Append(m_resolution);
    return sb.ToString();
  }

  /// <summary>
  /// Loads reference atlases for a scene with no job type, keyed on its name. Preloader, Loading
  /// and Scan are substring tests, so a name such as "Loading_City" matches Loading. The other
  /// tests need an exact match, so "City_Mobile" loads only the fonts and cityhub atlases, not the
  /// City set.
  /// </summary>
  void LoadRefAtlases(string type)
  {
    // The fonts atlas is loaded for every named scene, ahead of the name tests.
    m_atlas_fonts_ref = Resources.Load(GetRefPath(ATLAS_FONTS_NAME), typeof(UIAtlas)) as UIAtlas;

    // A name containing both Preloader and Loading still loads each atlas once, because the two
    // tests share one block.
    if (type.IndexOf("Preloader") != -1 || type.IndexOf("Loading") != -1)
    {
      m_atlas_loading_ref = Resources.Load(GetRefPath(ATLAS_LOADING_NAME), typeof(UIAtlas)) as UIAtlas;
      m_atlas_killswitch_ref = Resources.Load(GetRefPath(ATLAS_KILLSWITCH_NAME), typeof(UIAtlas)) as UIAtlas;
    }

    if (type.IndexOf("Scan") != -1)
    {
      m_atlas_scanner_ref = Resources.Load(GetRefPath(ATLAS_SCANNER_NAME), typeof(UIAtlas)) as UIAtlas;
    }

    // City and Arctic share these four atlases; the City test below adds two more, so City loads
    // six scene atlases besides fonts.
    if (type == "City" || type == "Arctic")
    {
      m_atlas_buildables_ref = Resources.Load(GetRefPath(ATLAS_BUILDABLES_NAME), typeof(UIAtlas)) as UIAtlas;
      m_atlas_city_ref = Resources.Load(GetRefPath(ATLAS_CITY_NAME), typeof(UIAtlas)) as UIAtlas;
      m_atlas_jobs_ref = Resources.Load(GetRefPath(ATLAS_JOBS_NAME), typeof(UIAtlas)) as UIAtlas;
      m_atlas_promo_ref = Resources.Load(GetRefPath(ATLAS_PROMO_NAME), typeof(UIAtlas)) as UIAtlas;
    }

    if (type == "City")
    {
      m_atlas_missions_ref = Resources.Load(GetRefPath(ATLAS_MISSIONS_NAME), typeof(UIAtlas)) as UIAtlas;
      m_atlas_tutorial_ref = Resources.Load(GetRefPath(ATLAS_TUTORIAL_NAME), typeof(UIAtlas)) as UIAtlas;
    }

    if (type == "Plaza")
    {
      m_atlas_plaza_ref = Resources.Load(GetRefPath(ATLAS_PLAZA_NAME), typeof(UIAtlas)) as UIAtlas;
    }

    // Garage also uses buildables, so the same field is loaded here for it.
    if (type == "Garage")
    {
      m_atlas_buildables_ref = Resources.Load(GetRefPath(ATLAS_BUILDABLES_NAME), typeof(UIAtlas)) as UIAtlas;
      m_atlas_showroom_ref = Resources.Load(GetRefPath(ATLAS_SHOWROOM_NAME), typeof(UIAtlas)) as UIAtlas;
    }

    if (type == "City_Mobile")
    {
      m_atlas_cityhub_ref = Resources.Load(GetRefPath(ATLAS_CITYHUB_NAME), typeof(UIAtlas)) as UIAtlas;
    }
  }

  /// <summary>
  /// Loads the tutorial, minigames and fonts atlases that every job scene uses, plus the one atlas
  /// for this job type; a type with no case gets only the shared three.
  /// </summary>
  void LoadRefAtlases(JobType type)
  {
    m_atlas_tutorial_ref = Resources.Load(GetRefPath(ATLAS_TUTORIAL_NAME), typeof(UIAtlas)) as UIAtlas;
    m_atlas_minigames_ref = Resources.Load(GetRefPath(ATLAS_MINIGAMES_NAME), typeof(UIAtlas)) as UIAtlas;
    m_atlas_fonts_ref = Resources.Load(GetRefPath(ATLAS_FONTS_NAME), typeof(UIAtlas)) as UIAtlas;
    // Each case loads into its own field, so the other job fields keep their null defaults.
    switch (type)
    {
      case JobType.Police:
        m_atlas_chase_ref = Resources.Load(GetRefPath(ATLAS_CHASE_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.Fire:
        m_atlas_fire_ref = Resources.Load(GetRefPath(ATLAS_FIRE_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.CoastGuard:
        m_atlas_coastguard_ref = Resources.Load(GetRefPath(ATLAS_COASTGUARD_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.Airport:
        m_atlas_airplane_ref = Resources.Load(GetRefPath(ATLAS_AIRPLANE_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.Racer:
        m_atlas_racer_ref = Resources.Load(GetRefPath(ATLAS_RACER_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.Emergency:
        m_atlas_emergency_ref = Resources.Load(GetRefPath(ATLAS_EMERGENCY_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.Raid:
        m_atlas_raid_ref = Resources.Load(GetRefPath(ATLAS_RAID_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.Arctic:
        m_atlas_arctic_ref = Resources.Load(GetRefPath(ATLAS_ARCTIC_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.Train:
        m_atlas_train_ref = Resources.Load(GetRefPath(ATLAS_TRAIN_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.Swamp:
        m_atlas_swamp_ref = Resources.Load(GetRefPath(ATLAS_SWAMP_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.DragRace:
        m_atlas_dragrace_ref = Resources.Load(GetRefPath(ATLAS_DRAGRACE_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.Demolition:
        m_atlas_demolition_ref = Resources.Load(GetRefPath(ATLAS_DEMOLITION_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.TreasureHunter:
        m_atlas_treasurehunter_ref = Resources.Load(GetRefPath(ATLAS_TREASUREHUNTER_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.SPACE:
        m_atlas_space_ref = Resources.Load(GetRefPath(ATLAS_SPACE_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.DiverRescue:
        m_atlas_diverrescue_ref = Resources.Load(GetRefPath(ATLAS_DIVERRESCUE_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
      case JobType.FireHelicopter:
        m_atlas_firehelicopter_ref = Resources.Load(GetRefPath(ATLAS_FIREHELICOPTER_NAME), typeof(UIAtlas)) as UIAtlas;
        break;
    }
  }

  //-----------------------------------------------
  // Ref atlas lookup
  //-----------------------------------------------

  public UIAtlas GetRefAtlases(JobType type)
  {
    // Returns only what LoadRefAtlases stored. The result is null for any job type other than the
    // current scene's, and for every type in a scene without a job type.
    switch (type)
    {
      case JobType.Police:
        return m_atlas_chase_ref;
      case JobType.Fire:
        return m_atlas_fire_ref;
      case JobType.CoastGuard:
        return m_atlas_coastguard_ref;
      case JobType.Airport:
        return m_atlas_airplane_ref;
      case JobType.Racer:
        return m_atlas_racer_ref;
      case JobType.Emergency:
        return m_atlas_emergency_ref;
      case JobType.Raid:
        return m_atlas_raid_ref;
      case JobType.Arctic:
        return m_atlas_arctic_ref;
      case JobType.Train:
        return m_atlas_train_ref;
      case JobType.Swamp:
        return m_atlas_swamp_ref;
      case JobType.DragRace:
        return m_atlas_dragrace_ref;
      case JobType.Demolition:
        return m_atlas_demolition_ref;
      case JobType.TreasureHunter:
        return m_atlas_treasurehunter_ref;
      case JobType.SPACE:
        return m_atlas_space_ref;
      case JobType.DiverRescue:
        return m_atlas_diverrescue_ref;
      case JobType.FireHelicopter:
        return m_atlas_firehelicopter_ref;
      default:
        return null;
    }
  }

  //-----------------------------------------------
  // Setup
  //-----------------------------------------------

  void loadRefFonts() {

    // Every scene loads all five reference fonts, before the job type is known.
    m_font_white_ref = Resources.Load(GetRefPath(FONT_WHITE_NAME), typeof(UIFont)) as UIFont;
    m_font_score_ref = Resources.Load(GetRefPath(FONT_SCORE_NAME), typeof(UIFont)) as UIFont;
    m_font_gold_ref = Resources.Load(GetRefPath(FONT_GOLD_NAME), typeof(UIFont)) as UIFont;
    m_font_legal_ref = Resources.Load(GetRefPath(FONT_LEGAL_NAME), typeof(UIFont)) as UIFont;
    m_font_promo_ref = Resources.Load(GetRefPath(FONT_PROMO_NAME), typeof(UIFont)) as UIFont;
  }

  /// <summary>
  /// Points a reference atlas at the replacement prefab's UIAtlas for the current resolution. A
  /// missing prefab returns early and leaves the reference unchanged. When the prefab exists, atlas
  /// must be non-null because it is written to.
  /// </summary>
  void SetReplacementAtlas(UIAtlas atlas, string textureName)
  {
    GameObject tmp = (GameObject)Resources.Load(GetReplacementPath(textureName), typeof(GameObject));
    if (tmp == null)
    {
      return;
    }
    atlas.replacement = tmp.GetComponent<UIAtlas>();
    // Hd atlases get pixel size 0.5 and sd atlases get 1; fonts receive no pixel size in
    // SetFontReplacementAtlas.
    atlas.pixelSize = m_resolution == "hd" ? 0.5f : 1f;
  }

  /// <summary>
  /// Font counterpart of SetReplacementAtlas, with the same early return on a missing prefab, but
  /// it sets only the replacement.
  /// </summary>
  void SetFontReplacementAtlas(UIFont atlas, string textureName)
  {
    GameObject tmp = (GameObject)Resources.Load(GetReplacementPath(textureName), typeof(GameObject));
    if (tmp == null)
    {
      return;
    }
    atlas.replacement = tmp.GetComponent<UIFont>();
  }

  /// <summary>
  /// Redirects the references that LoadRefAtlases(string) loaded, using the same tests on the scene
  /// name. The two methods must stay matched, because a reference used here but not loaded there is
  /// null.
  /// </summary>
  void SetAtlases(string type)
  {
    // all levels share fonts atlas
    setFontAtlases();
    SetReplacementAtlas(m_atlas_fonts_ref, ATLAS_FONTS_NAME);

    if (type.IndexOf("Preloader") != -1 || type.IndexOf("Loading") != -1)
    {
      SetReplacementAtlas(m_atlas_loading_ref, ATLAS_LOADING_NAME);
      SetReplacementAtlas(m_atlas_killswitch_ref, ATLAS_KILLSWITCH_NAME);
    }
    if (type.IndexOf("Scan") != -1) {
      SetReplacementAtlas(m_atlas_scanner_ref, ATLAS_SCANNER_NAME);
    }
    if (type == "City" || type == "Arctic")
    {
      SetReplacementAtlas(m_atlas_buildables_ref, ATLAS_BUILDABLES_NAME);
      SetReplacementAtlas(m_atlas_city_ref, ATLAS_CITY_NAME);
      SetReplacementAtlas(m_atlas_jobs_ref, ATLAS_JOBS_NAME);
      SetReplacementAtlas(m_atlas_promo_ref, ATLAS_PROMO_NAME);
    }
    if (type == "City")
    {
      SetReplacementAtlas(m_atlas_missions_ref, ATLAS_MISSIONS_NAME);
      SetReplacementAtlas(m_atlas_tutorial_ref, ATLAS_TUTORIAL_NAME);
    }
    if (type == "Plaza")
    {
      SetReplacementAtlas(m_atlas_plaza_ref, ATLAS_PLAZA_NAME);
    }
    if (type == "Garage")
    {
      SetReplacementAtlas(m_atlas_showroom_ref, ATLAS_SHOWROOM_NAME);
      SetReplacementAtlas(m_atlas_buildables_ref, ATLAS_BUILDABLES_NAME);
    }
    if (type == "City_Mobile")
    {
      SetReplacementAtlas(m_atlas_cityhub_ref, ATLAS_CITYHUB_NAME);
    }
  }

  void SetAtlases(JobType type)
  {
    // all minigames share fonts atlas
    setFontAtlases();
    // Every job scene redirects the shared minigames and tutorial atlases before the one for its
    // own type.
    SetReplacementAtlas(m_atlas_minigames_ref, ATLAS_MINIGAMES_NAME);
    SetReplacementAtlas(m_atlas_tutorial_ref, ATLAS_TUTORIAL_NAME);

    // A job type with no case here gets only the shared redirects above.
    switch (type)
    {
      case JobType.Police:
        SetReplacementAtlas(m_atlas_chase_ref, ATLAS_CHASE_NAME);
        break;
      case JobType.Fire:
        SetReplacementAtlas(m_atlas_fire_ref, ATLAS_FIRE_NAME);
        break;
      case JobType.CoastGuard:
        SetReplacementAtlas(m_atlas_coastguard_ref, ATLAS_COASTGUARD_NAME);
        break;
      case JobType.Airport:
        SetReplacementAtlas(m_atlas_airplane_ref, ATLAS_AIRPLANE_NAME);
        break;
      case JobType.Racer:
        SetReplacementAtlas(m_atlas_racer_ref, ATLAS_RACER_NAME);
        break;
      case JobType.Emergency:
        SetReplacementAtlas(m_atlas_emergency_ref, ATLAS_EMERGENCY_NAME);
        break;
      case JobType.Raid:
        SetReplacementAtlas(m_atlas_raid_ref, ATLAS_RAID_NAME);
        break;
      case JobType.Arctic:
        SetReplacementAtlas(m_atlas_arctic_ref, ATLAS_ARCTIC_NAME);
        break;
      case JobType.Train:
        SetReplacementAtlas(m_atlas_train_ref, ATLAS_TRAIN_NAME);
        break;
      case JobType.Swamp:
        SetReplacementAtlas(m_atlas_swamp_ref, ATLAS_SWAMP_NAME);
        break;
      case JobType.DragRace:
        SetReplacementAtlas(m_atlas_dragrace_ref, ATLAS_DRAGRACE_NAME);
        break;
      case JobType.Demolition:
        SetReplacementAtlas(m_atlas_demolition_ref, ATLAS_DEMOLITION_NAME);
        break;
      case JobType.TreasureHunter:
        SetReplacementAtlas(m_atlas_treasurehunter_ref, ATLAS_TREASUREHUNTER_NAME);
        break;
      case JobType.SPACE:
        SetReplacementAtlas(m_atlas_space_ref, ATLAS_SPACE_NAME);
        break;
      case JobType.DiverRescue:
        SetReplacementAtlas(m_atlas_diverrescue_ref, ATLAS_DIVERRESCUE_NAME);
        break;
      case JobType.FireHelicopter:
        SetReplacementAtlas(m_atlas_firehelicopter_ref, ATLAS_FIREHELICOPTER_NAME);
        break;
    }
  }

  // FONTS
  void setFontAtlases()
  {
    // Redirects all five reference fonts and runs first in both SetAtlases overloads; a font whose
    // replacement prefab is missing is left as it was.
    SetFontReplacementAtlas(m_font_white_ref, FONT_WHITE_NAME);
    SetFontReplacementAtlas(m_font_score_ref, FONT_SCORE_NAME);
    SetFontReplacementAtlas(m_font_gold_ref, FONT_GOLD_NAME);
    SetFontReplacementAtlas(m_font_legal_ref, FONT_LEGAL_NAME);
    SetFontReplacementAtlas(m_font_promo_ref, FONT_PROMO_NAME);
  }
}
