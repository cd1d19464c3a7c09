/*
 * Pans and zooms an orthographic camera over a horizontally tiled map background. Start measures
 * the strip as one background sprite's width times the sprite count. Each frame the camera either
 * zooms from a two-finger pinch or, when CanDrag is set and no dialog is open, eases with
 * SmoothDamp toward a target set by dragging. The scroll wheel also zooms, and orthographicSize is
 * kept between MaxZoom and 3.2. After each size or position change, UpdateCamereSize recomputes
 * the visible area and SetLimitNewPos clamps the camera inside the strip.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Camera))]
public class CameraScroller : MonoBehaviour
{
    public static CameraScroller Instance;

    /// <summary>
    /// Passed to SmoothDamp as its smooth time, so larger values make the camera reach the drag
    /// target more slowly.
    /// </summary>
    public float SmoothTime = 10f;
    public float ZoomSpeed = 0.001f;

    /// <summary>
    /// Lower clamp of orthographicSize, which makes it the closest zoom allowed; the upper clamp is
    /// 3.2.
    /// </summary>
    public float MaxZoom = 2f;

    public bool CanDrag;

    public Vector2 CameraBoundSize;

    /// <summary>
    /// Size of the whole background strip: the width is one sprite's width times the sprite count,
    /// and the height is one sprite's height.
    /// </summary>
    private Vector2 _scrollSpriteSize;

    public SpriteRenderer TestSprite;

    public bool TestCamera;

    private Camera _camera;

    private Vector3 _target;
    private Vector2 _velocity;
    private Vector3 _firstPosition;
    private Vector3 _secondPosition;
    private Vector3 _delta;

    /// <summary>
    /// Camera position when the drag began; the drag target is this position minus the pointer's
    /// world offset.
    /// </summary>
    private Vector3 _ca;

    private float sensitivity = 1f;

    private Sprite _mapSingleSprite;

    private int _numOfBackground;

    void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        _camera = GetComponent<Camera>();
        _ca = transform.position;

        CanDrag = true;

        if (TestCamera)
        {
            _mapSingleSprite = TestSprite.sprite;

            _numOfBackground = 1;

            _scrollSpriteSize = new Vector2(_mapSingleSprite.bounds.size.x * _numOfBackground, _mapSingleSprite.bounds.size.y);
        }
        else
        {
            _mapSingleSprite = ResourceManager.GetSpriteFromAsset(MapHelper.mapData.mapBackground.sprites[0].name);
            _numOfBackground = MapHelper.mapData.mapBackground.sprites.Length;

            _scrollSpriteSize = new Vector2(_mapSingleSprite.bounds.size.x * _numOfBackground, _mapSingleSprite.bounds.size.y);
        }

        // Visible world area. For example, orthographicSize 3 on a 1920x1080 screen gives
        // 6*1920/1080 ≈ 10.67 by 6 units.
        CameraBoundSize = new Vector2(_camera.orthographicSize * 2.0f * Screen.width / Screen.height, (float)_camera.orthographicSize * 2.0f);

        // Needs a BoxCollider on this object. The collider is sized to the starting view only and
        // is not resized on zoom.
        GetComponent<BoxCollider>().size = new Vector3(CameraBoundSize.x, CameraBoundSize.y, 0);
    }

    void UpdateCamereSize()
    {
        CameraBoundSize = new Vector2(_camera.orthographicSize * 2.0f * Screen.width / Screen.height, (float)_camera.orthographicSize * 2.0f);

        transform.position = SetLimitNewPos(transform.position);
    }

    public void SetSide(bool isLeft)
    {
        // With a single background both sides resolve to x = 0. Otherwise the right side targets
        // half the strip width; for example, 2 sprites of width 10 give x = 10.
        if (isLeft || _numOfBackground == 1)
        {
            _target = new Vector3(0, 0, transform.position.z);
        }
        else
        {
            _target = new Vector3(_scrollSpriteSize.x / 2, 0, transform.position.z);
        }
    }

    private void Update()
    {
        if (Input.touchCount == 2)
        {
            UpdatePanelPool.Instance.HideAll();

            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            // ... change the orthographic size based on the change in distance between the touches.
            _camera.orthographicSize += deltaMagnitudeDiff * ZoomSpeed;

            // Keep the orthographic size within the zoom limits.
            _camera.orthographicSize = Mathf.Clamp(_camera.orthographicSize, MaxZoom, 3.2f);

            // Pinching apart from 200 to 300 pixels with ZoomSpeed 0.001 lowers orthographicSize
            // by 0.1, which zooms in. The view is then resized and the position clamped again.
            UpdateCamereSize();
        }
        else if (CanDrag && DialogManager.Instance.GetTopDialog() == null)
        {
            // The press records the pointer's start point and the camera position. While the
            // button is held, the target is that camera position minus how far the pointer has
            // moved, so the map follows the finger.
            if (Input.GetMouseButtonDown(0))
            {
                _firstPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                _ca = transform.position;
                _delta = Vector3.zero;
            }
            if (Input.GetMouseButton(0))
            {
                _secondPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                _delta = _secondPosition - _firstPosition;
                _target = _ca - _delta;
            }

            // Easing stops within 0.1 units of the target. Each step is clamped, so a target
            // outside the bounds leaves the camera resting at the edge.
            if (Vector3.Distance(_target, transform.position) > 0.1)
            {
                transform.position = SetLimitNewPos(new Vector3(Mathf.SmoothDamp(transform.position.x, _target.x, ref _velocity.x, SmoothTime), Mathf.SmoothDamp(transform.position.y, _target.y, ref _velocity.y, SmoothTime), transform.position.z));
            }
        }
        
        // Scroll-wheel zoom runs every frame, after any pinch or drag. The 0.1 floor only matters
        // when MaxZoom is below 0.1.
        float fov = Mathf.Max(_camera.orthographicSize + Input.GetAxis("Mouse ScrollWheel") * sensitivity, 0.1f);
        fov = Mathf.Clamp(fov, MaxZoom, 3.2f);
        _camera.orthographicSize = fov;

        UpdateCamereSize();
    }

    private void OnClick()
    {
        // A press that moved less than 0.1 world units between the press and the last drag sample
        // counts as a tap.
        if (Vector3.Distance(_firstPosition, _secondPosition) < 0.1f)
        {
            RaycastHit hit;
            Ray ourRay = _camera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ourRay, out hit, Mathf.Infinity))
            {
                if (CampaignScene.Instance.CurrentHero != null && CampaignScene.Instance.CurrentHero.IsSelected && UpdatePanelPool.Instance.GetCurrentActivePanel() == null)
                {
                    var worldMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    worldMousePos.z = 0;
                    if (Utils.CheckPointOnMovePath(worldMousePos, false))
                    {
                        var selectSuccess = EffectPool.Instance.GetEffect(ResourceManager.SELECT_SUCCESS);
                        selectSuccess.transform.position = worldMousePos;
                        DOTween.Sequence()
                        .AppendInterval(selectSuccess.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
                        .AppendCallback(() =>
                        {
                            selectSuccess.SetActive(false);
                        });
                        CampaignScene.Instance.CurrentHero.StartMoveToPoint(worldMousePos);
                    }
                    else
                    {
                        var selectFail = EffectPool.Instance.GetEffect(ResourceManager.SELECT_FAIL);
                        selectFail.transform.position = worldMousePos;
                        DOTween.Sequence()
                        .AppendInterval(selectFail.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
                        .AppendCallback(() =>
                        {
                            selectFail.SetActive(false);
                        });
                    }
                }
                UpdatePanelPool.Instance.HideAll();
            }

        }
    }

    /// <summary>
    /// The x range treats the first sprite as centred at x = 0, so the strip spans from −w/2 to
    /// total − w/2. For example, 2 sprites of 10 by 8 and a 10.67 by 6 view give y in [−1, 1] and x
    /// in [0.33, 9.67]. If the view is wider than the strip, both x checks fire and the later one
    /// wins.
    /// </summary>
    Vector3 SetLimitNewPos(Vector3 newPos)
    {
        if (newPos.y < -_scrollSpriteSize.y / 2 + CameraBoundSize.y / 2)
        {
            newPos.y = -_scrollSpriteSize.y / 2 + CameraBoundSize.y / 2;
        }

        if (newPos.y > _scrollSpriteSize.y / 2 - CameraBoundSize.y / 2)
        {
            newPos.y = _scrollSpriteSize.y / 2 - CameraBoundSize.y / 2;
        }

        if (newPos.x < -_mapSingleSprite.bounds.size.x / 2 + CameraBoundSize.x / 2)
        {
            newPos.x = -_mapSingleSprite.bounds.size.x / 2 + CameraBoundSize.x / 2;
        }

        if (newPos.x >= _scrollSpriteSize.x - _mapSingleSprite.bounds.size.x / 2 - CameraBoundSize.x / 2)
        {
            newPos.x = _scrollSpriteSize.x - _mapSingleSprite.bounds.size.x / 2 - CameraBoundSize.x / 2;
        }
        return newPos;
    }

    bool CheckCanZoom()
    {
        return false;
    }

}
