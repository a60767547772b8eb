/*
 * Scrolls a background material's main and detail textures along the main camera's direction of
 * travel plus a constant drift. It also sizes the background, its star particle systems and its
 * texture tiling to the screen's aspect ratio. Start copies the material and records the starting
 * scales that every later resize works from. Update repeats the resize whenever the screen
 * orientation changes.
 */
using UnityEngine;

public class MoveGalaxy : MonoBehaviour
{
    [SerializeField] private float BaseSpeed;
    [SerializeField] private float BaseHorizontalMovement;
    [SerializeField] private float BaseVerticalMovement;

    [SerializeField] private float DetailSpeed;
    [SerializeField] private float DetailHorizontalMovement;
    [SerializeField] private float DetailVerticalMovement;

    [SerializeField] private Color BaseColor = Color.blue;
    [SerializeField] private Color DetailColor = Color.magenta;

    [SerializeField] private ParticleSystem[] _starParticleSystems;

    /// <summary>
    /// These offsets grow without bound, one step per LateUpdate.
    /// </summary>
    private Vector2 baseOffset;
    private Vector2 detailOffset;

    private Transform _camera;
    private Vector3 oldCamPos;

    private Transform _localTransform;
    private Material _localMaterial;

    /// <summary>
    /// Recorded once in Start, so each resize scales from the original size instead of compounding.
    /// </summary>
    private Vector3 _startBackgroundScale;

    private Vector2 _startMainParticleScale;
    private Vector2 _startDetailParticleScale;

    /// <summary>
    /// This starts at the enum's default value, so the first Update resizes again unless the
    /// orientation equals that default.
    /// </summary>
    private ScreenOrientation _orientation;

    private void Start()
    {
        _localTransform = transform;
        _camera = Camera.main.transform;

        //kopiëren van materiaal, want me gaan werken met local var zodat mat niet overschreven wordt.
        _localMaterial = GetComponent<Renderer>().material;
        // The colours are written to the copied material only.
        _localMaterial.SetColor("_MainColor", BaseColor);
        _localMaterial.SetColor("_DetailColor", DetailColor);

        _startBackgroundScale = _localTransform.localScale;

        _startMainParticleScale = _localMaterial.GetTextureScale("_MainTex");
        if(_localMaterial.HasProperty("_DetailTex"))
        {
            // The detail layer is optional; every use of _DetailTex first checks that the shader
            // has it.
            _startDetailParticleScale = _localMaterial.GetTextureScale("_DetailTex");
        }

        AdjustBackgroundToFillScreen();
    }

    private void OnDestroy()
    {
        // The copy made by Renderer.material is not destroyed along with the object, so it is
        // destroyed here.
        Destroy(_localMaterial);
    }

    private void Update()
    {
        if(_orientation != Screen.orientation)
        {
            _orientation = Screen.orientation;
            AdjustBackgroundToFillScreen();
        }
    }

    private void LateUpdate()
    {
        // Only the direction of camera travel counts, not its speed, and the Vector2 conversion
        // drops z. A still camera gives zero, which leaves only the drift. oldCamPos starts at the
        // origin, so the first frame's direction points from the origin toward the camera.
        Vector2 camMovement = (_camera.position - oldCamPos).normalized;

        baseOffset += UpdateMovement(camMovement, BaseSpeed, BaseHorizontalMovement, BaseVerticalMovement);
        detailOffset += UpdateMovement(camMovement, DetailSpeed, DetailHorizontalMovement, DetailVerticalMovement);

        _localMaterial.SetTextureOffset("_MainTex", baseOffset);
        if(_localMaterial.HasProperty("_DetailTex"))
        {
            _localMaterial.SetTextureOffset("_DetailTex", detailOffset);
        }

        oldCamPos = _camera.transform.position;
    }

    private Vector2 UpdateMovement(Vector2 cameraMovement, float speed, float horizontal, float vertical)
    {
        // Example: a camera moving right gives (1, 0). With horizontal 0.1, vertical 0, speed 0.5
        // and a 0.02 s frame, the result is (1.1, 0) × 0.01 = (0.011, 0).
        return (cameraMovement + new Vector2(horizontal, vertical)) * speed * Time.deltaTime;
    }

    private void AdjustBackgroundToFillScreen()
    {
        ScreenOrientation fixedOrientation = ScreenOrientation.LandscapeLeft;
        // Off mobile, the screen is always treated as landscape.
        if (Application.isMobilePlatform)
        {
            fixedOrientation = Screen.orientation;
        }

        float width, height;
        switch (fixedOrientation)
        {
            case ScreenOrientation.Portrait:
            case ScreenOrientation.PortraitUpsideDown:
                width = Mathf.Min(Screen.width, Screen.height);
                height = Mathf.Max(Screen.width, Screen.height);
                break;
            case ScreenOrientation.Unknown:
            case ScreenOrientation.AutoRotation:
            case ScreenOrientation.LandscapeLeft:
            case ScreenOrientation.LandscapeRight:
            default:
                width = Mathf.Max(Screen.width, Screen.height);
                height = Mathf.Min(Screen.width, Screen.height);
                break;
        }

        // For example, 1920×1080 in landscape gives about 1.78, so a start scale with y = 10 gets
        // x ≈ 17.8; only x changes.
        float ratio = width / height;

        float xScale = ratio;
        Vector3 newScale = _startBackgroundScale;
        newScale.x = newScale.y * xScale;

        _localTransform.localScale = newScale;

        for(int i = 0; i < _starParticleSystems.Length; i++)
        {
            ParticleSystem part = _starParticleSystems[i];
            ParticleSystem.ShapeModule shape = part.shape;
            ParticleSystem.EmissionModule emission = part.emission;

            ParticleSystem.MinMaxCurve rateOverTime = emission.rateOverTime;
            // Emission is scaled by the ratio of the new shape area to the old, which keeps star
            // density constant. The shape then takes the new scale, so the next resize compares
            // against the current area.
            float scaleRatio = ((newScale.x * newScale.y) / (shape.scale.x * shape.scale.y));
            rateOverTime.constant *= scaleRatio;
            emission.rateOverTime = rateOverTime;

            shape.scale = newScale;

            // Clearing drops the stars that were placed under the old shape.
            part.Clear();
        }

        Vector2 newBackgroundScale;
        newBackgroundScale = _startMainParticleScale;
        // Tiling is widened by the same ratio, so texels keep their proportions as the quad
        // widens.
        newBackgroundScale.x *= ratio;
        _localMaterial.SetTextureScale("_MainTex", newBackgroundScale);

        if (_localMaterial.HasProperty("_DetailTex"))
        {
            newBackgroundScale = _startDetailParticleScale;
            newBackgroundScale.x *= ratio;
            _localMaterial.SetTextureScale("_DetailTex", newBackgroundScale);
        }
    }
}
