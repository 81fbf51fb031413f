/*
 * Sets up a loading screen in one of two modes. SetLoading("Preloader") shows the city view and an
 * intro video, which IntroVideoLoading keeps hidden until the MovieBillboard reports ready. Any
 * other string, or SetLoading(JobType), hides the video, the time label and the city, and shows a
 * loader picture loaded from Resources under LoadingTextures/SD. SetProgress forwards to the child
 * LoadingProgress and hides the intro again once loading is nearly done.
 */
using System.Collections;
using UnityEngine;

public class UILoading : MonoBehaviour {
    public UILabel statusLabel;
    public UISprite badge;
    public UITexture gameIcon;
    public GameObject myCity;
    public GameObject loading;
    public GameObject introVideo;

    /// <summary>
    /// Taken from the children in Awake; if none exists, SetProgress does nothing at all, not even
    /// hiding the intro.
    /// </summary>
    LoadingProgress m_progressBar;
    string m_debugString;
    /// <summary>
    /// Set only when introVideo is assigned; IntroVideoLoading skips all its work while this is
    /// null.
    /// </summary>
    MovieBillboard m_movie;
    /// <summary>
    /// Set only when introVideo is assigned; ShowIntro does nothing while this is null.
    /// </summary>
    MeshRenderer m_renderer;
    UILoadingTime m_loadingTime;

    // Use this for initialization
    public void Awake() {
        // Disable UILoading if SceneTransitionController is available
        var sceneTransition = FindObjectOfType(typeof(SceneTransitionController)) as SceneTransitionController;
        // Deactivating does not end Awake, so the lookups below still run and the cached
        // references are filled even while the screen is hidden.
        if (sceneTransition) {
            gameObject.SetActive(false);
        }

        m_progressBar = GetComponentInChildren<LoadingProgress>();
        m_loadingTime = GetComponentInChildren<UILoadingTime>();

        if (introVideo != null) {
            m_renderer = introVideo.GetComponentInChildren<MeshRenderer>();
            m_movie = introVideo.GetComponentInChildren<MovieBillboard>();
        }
    }

    public void SetStatus (string str) {
        if (statusLabel) {
            statusLabel.text = str;
        }
    }

    public void SetProgress (float progress) {
        if (m_progressBar) {
            m_progressBar.SetProgress(progress);
            // Any value from 0.9 up, for example 0.9 or 1.0 but not 0.89, hides the intro
            // renderer, its audio and its overlay texture, and does so again on every later call.
            if (progress >= 0.9f)
                ShowIntro(false);
        }
    }

    public void SetLoading (string type) {
        // This is an exact, case-sensitive match; any other string, including null, takes the
        // generic loader branch below.
        if (type == "Preloader") {
            if (loading != null) {
                // Goes up to the loader's parent and disables the first UISprite found there or
                // beneath it, so loading must have a parent that holds such a sprite.
                loading.transform.parent.GetComponentInChildren<UISprite>().enabled = false;
                loading.SetActive(false);
            }

            // Started by name, so it runs across frames while the rest of this branch finishes at
            // once.
            StartCoroutine("IntroVideoLoading");

            if (myCity != null)
                myCity.SetActive(true);

            if (loading != null)
                loading.SetActive(false);

            if (badge != null)
                badge.gameObject.SetActive(false);
        }
        else {
            // quality is always "SD" here, so the path below resolves to
            // LoadingTextures/SD/loadingGeneric and the halving block does not run.
            string quality = "SD";

            if (introVideo != null) introVideo.SetActive(false);
            
            if (m_loadingTime != null) m_loadingTime.gameObject.SetActive(false);
            
            if (myCity != null)
                myCity.SetActive(false);

            if (loading != null) //es el Loader de verdar
                loading.SetActive(true);

            if (gameIcon != null) {
                // If the asset is missing, Resources.Load returns null and the as-cast leaves
                // mainTexture null.
                gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingGeneric") as Texture;
                gameIcon.MakePixelPerfect();
            }

            // For HD art, the pixel-perfect size is halved. For example, 512x256 becomes 256x128,
            // and integer division drops the odd pixel of a 513 width.
            if (quality == "HD") {
                int width = gameIcon.width;
                int height = gameIcon.height;
                gameIcon.width = width / 2;
                gameIcon.height = height / 2;
            }

            // The badge is hidden in this mode but still resized to its current sprite.
            if (badge != null) {
                badge.gameObject.SetActive(false);
                badge.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// Switches three things together: the intro renderer, an AudioSource on the same object, and
    /// the first UITexture under it.
    /// </summary>
    public void ShowIntro (bool b) {
        if (m_renderer != null) {
            m_renderer.enabled = b;
            AudioSource source = m_renderer.gameObject.GetComponent<AudioSource>();
            if (source) {
                source.enabled = b;
            }

            UITexture usTex = m_renderer.GetComponentInChildren<UITexture>();
            if (usTex != null)
                usTex.enabled = b;
        }
    }

    /// <summary>
    /// Hides the intro, then checks IsReady once per frame (yield 0 waits one frame) and shows the
    /// intro once the check passes. The loop keeps running for as long as the movie is not ready
    /// and the object stays active.
    /// </summary>
    private IEnumerator IntroVideoLoading() {
        if (m_movie) {
            ShowIntro(false);

            while (!m_movie.IsReady()) {
                yield return 0;
            }

            ShowIntro(true);
        }
    }

    /// <summary>
    /// Unlike the string overload, this one leaves the active state of the loader and the badge
    /// unchanged. It only hides the intro, the time label and the city, then picks the art.
    /// </summary>
    public void SetLoading (JobType type) {
        if (introVideo != null) introVideo.SetActive(false);

        if (m_loadingTime != null) m_loadingTime.gameObject.SetActive(false);

        if (myCity) {
            myCity.SetActive(false);
        }
        
        string quality = "SD";

        // Both widgets are needed; if either one is missing, no texture or badge is set and only
        // the hiding above takes effect.
        if (gameIcon && badge) {
            switch (type) {
                case JobType.Police:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingChase") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingChase";
                    badge.MakePixelPerfect();
                    break;
                
                case JobType.Fire:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingFirefighting") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingFirefighting";
                    badge.MakePixelPerfect();
                    break;

                case JobType.CoastGuard:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingCoastguard") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingCoastguard";
                    badge.MakePixelPerfect();
                    break;
                
                case JobType.Airport:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingAirplane") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingAirplane";
                    badge.MakePixelPerfect();
                    break;

                case JobType.Racer:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingRacing") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingRacing";
                    badge.MakePixelPerfect();
                    break;

                case JobType.Emergency:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingEmergency") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingEmergency";
                    badge.MakePixelPerfect();
                    break;
                
                case JobType.Raid:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingRaid") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingRaid";
                    badge.MakePixelPerfect();
                    break;
                
                case JobType.Arctic:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingArctic") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingArctic";
                    badge.MakePixelPerfect();
                    break;
                
                case JobType.Train:

                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingTrain") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingTrain";
                    badge.MakePixelPerfect();
                    break;

                case JobType.Swamp:

                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingSwamp") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingSwamp";
                    badge.MakePixelPerfect();
                    break;

                case JobType.DragRace:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingDragRace") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingShifting";
                    badge.MakePixelPerfect();
                    break;

                case JobType.Demolition:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingDemolition") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingDemolition";
                    badge.MakePixelPerfect();
                    break;
                // TreasureHunter and DiverRescue both use the DeepSea badge but load different
                // textures.
                case JobType.TreasureHunter:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingTreasureHunter") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingDeepSea";
                    badge.MakePixelPerfect();
                    break;
                case JobType.SPACE:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingSpace") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingSpace";
                    badge.MakePixelPerfect();
                    break;
                case JobType.DiverRescue:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingDiverRescue") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingDeepSea";
                    badge.MakePixelPerfect();
                    break;
                // Uses its own texture but the same badge sprite as JobType.Fire.
                case JobType.FireHelicopter:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingFireChopper") as Texture; //se comparte con fire
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = "badgeLoadingFirefighting";
                    badge.MakePixelPerfect();
                    break;
                // Any job type without a case gets the generic picture, and an empty sprite name,
                // so no badge icon shows.
                default:
                    gameIcon.mainTexture = Resources.Load("LoadingTextures/" + quality + "/loadingGeneric") as Texture;
                    gameIcon.MakePixelPerfect();
                    badge.spriteName = string.Empty;//Borrar icono si no está seleccionado
                    break;
            }

            // Follows the same rule as the string overload: only HD art is halved, which cannot
            // happen while quality is "SD".
            if (quality == "HD") {
                int width = gameIcon.width;
                int height = gameIcon.height;
                gameIcon.width = width / 2;
                gameIcon.height = height / 2;
            }
        }
    }
}
