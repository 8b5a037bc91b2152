using UnityEngine;
using UnityEngine.SceneManagement;

public class camera_controller : MonoBehaviour
{
	//cached transform
	private static Transform cashTransform;

	//cached camera
	private static Camera currentCamera;

	//speed of moving the camera
	[HideInInspector]
	private int moveSpeed;

	//icons of guns on scene
	private Transform gun_ico;

	//icon of over air
	private Transform aim_air_ico;

	//icon of out bomb simulator
	private Transform aim_bomb_help_ico;

	//left border of moving camera
	private float maxXleft;

	//right border of moving camera
	private float maxXright;

	//bottom border of moving camera
	private float maxYleft;

	//top border of moving camera
	private float maxYright;

	//min parameters of camera zoom
	public float ortoSizeMin;

	//max parameters of camera zoom
	private float ortoSizeMax;

	//visible area
	public float ortoCurrent;

	//coordinates of the touch
	private Vector3 dragOrigin;

	//world point to zoom to
	private Vector3 zoomTo;

	//camera zoom speed
	private float speedZoom = 60f;

	//multiplier for smooth zoom
	private float curWidthToNormal;

	//checking pressing for moving camera
	private bool isPress;

	//sprite of background, for getting size of limits for avoiding to see areas outside the level
	private static SpriteRenderer level;

	//aspect ratio of the screen
	private static float aspectRatio;

	//max time with low fps
	private float maxTimeToLag;

	//current time with low fps
	private float currentTimeToLag;

	//start fps with -5(min target)
	private int startFps;

	//current fps
	private int currentFps;

	//min delta time for current fps and lag
	private float minFPStoLagDeltaTimeScale1;

	//min delta time for current fps and time scale 2
	private float minFPStoLagDeltaTimeScale2;

	//flag - camera is moving to focus position or not
	private static bool isHasFocus;

	//size of focus area
	private static Vector2 sizeTowerInterface = new Vector2(300f, 300f);

	//temporary position of focus for tower or ballon menu
	private static Vector3 tempCameraToFocusPosition = Vector3.zero;

	// set time scale and calculates delta time for fixedupdate and maximum delta time for rendering update due fps
	private void Start()
	{
		GameParametrs.ISPLAY = true;
		currentCamera = Camera.main;
		cashTransform = transform;
		level = GameObject.Find("level").transform.Find("bg").GetComponent<SpriteRenderer>();
		aspectRatio = (float)Screen.width / Screen.height;
		// Max zoom is the largest orthographic size that stays inside the background: limited by
		// height when the level is wider than the screen, otherwise by width divided by aspect.
		if (level.bounds.size.x / level.bounds.size.y >= aspectRatio)
		{
			ortoSizeMax = level.bounds.size.y / 2f;
		}
		else
		{
			ortoSizeMax = level.bounds.size.x / 2f / aspectRatio;
		}
		// The inspector minimum and starting size are clamped so they never exceed the computed
		// maximum.
		if (ortoSizeMin > ortoSizeMax)
		{
			ortoSizeMin = ortoSizeMax;
		}
		if (ortoCurrent > ortoSizeMax)
		{
			ortoCurrent = ortoSizeMax;
		}
		currentCamera.orthographicSize = ortoCurrent;
		// -1 disables screen dimming during play.
		Screen.sleepTimeout = -1;
		gun_ico = GameObject.Find("gun_ico").transform;
		aim_air_ico = GameObject.Find("aim_air_ico").transform;
		aim_bomb_help_ico = GameObject.Find("aim_bomb_help_ico").transform;
		// Used as the pan step per second, so camera moves are effectively immediate.
		moveSpeed = 3600;
		// Scales pinch distance to a 1280-pixel-wide reference, so zoom speed feels the same on
		// any screen width; on 640 wide the factor is 2.
		curWidthToNormal = 1280f / Screen.width;
		zoomTo = Vector3.zero;
		// Pan limits are half the level minus half the visible area, symmetric around the origin,
		// which assumes the background is centred at zero.
		maxXright = level.bounds.size.x / 2f - currentCamera.orthographicSize * aspectRatio;
		maxXleft = 0f - maxXright;
		maxYright = level.bounds.size.y / 2f - currentCamera.orthographicSize;
		maxYleft = 0f - maxYright;
		Vector3 position = cashTransform.position;
		position.x = Mathf.Clamp(position.x, maxXleft, maxXright);
		position.y = Mathf.Clamp(position.y, maxYleft, maxYright);
		cashTransform.position = position;
		// Time settings need the target frame rate, so they follow scene setup.
		SetTimeScale();
		fps_Controller.StartParametrs(false);
		if (!level_loader.isTest)
		{
			SetLagTimes(0);
		}
		else
		{
			fps_Controller.SetGameSaveFps(60);
		}
	}

	private void SetLagTimes(int deltaFps)
	{
		if (deltaFps == 0)
		{
			// The start is 5 below target; currentFps may rise to at most start + 5, i.e. the
			// target.
			startFps = fps_Controller.GetTargetFPS() - 5;
			currentFps = startFps;
		}
		// Capped at the ceiling, so repeated +5 steps stop at the target and only restart the lag
		// window.
		currentFps = Mathf.Min(currentFps + deltaFps, startFps + 5);
		if (currentFps <= startFps+5)
		{
			currentFps = Mathf.Clamp(currentFps, fps_Controller.GetMinFPS(), startFps + 5);
			int lagFps = currentFps - 5;
			lagFps = Mathf.Clamp(lagFps, fps_Controller.GetSaveMinFPS(), startFps + 5);
			// Threshold is one frame at five below current, scaled by normal over current; the
			// division is integer when GetNormalFPS returns an int. With target 60, current 55 and
			// normal 60: lagFps 50, 60/55 = 1, so 0.02 seconds.
			minFPStoLagDeltaTimeScale1 = 1f / lagFps * (fps_Controller.GetNormalFPS() / currentFps);
			lagFps = currentFps - 8;
			lagFps = Mathf.Clamp(lagFps, fps_Controller.GetSaveMinFPS(), startFps + 5);
			// Same as above with an 8 frame margin for double speed, which is compared against
			// unscaled frame time.
			minFPStoLagDeltaTimeScale2 = 1f / lagFps * (fps_Controller.GetNormalFPS() / currentFps);
			maxTimeToLag = 8f;

			// Starting at half the window means 4 seconds of lag lower the frame rate and about
			// 3.3 seconds of smooth play raise it.
			currentTimeToLag = maxTimeToLag / 2f;
			fps_Controller.SetGameSaveFps(currentFps);
		}
	}

	/// <summary>
	/// Lag time builds while frames are slow and decays while they are fast; at scale 1 it decays
	/// at 1.2 times real time so recovery is quicker than at scale 2.
	/// </summary>
	private void LagController()
	{
		// Other time scales, including pause, leave the frame rate unchanged.
		if (Time.timeScale == 1f)
		{
			if (Time.deltaTime > minFPStoLagDeltaTimeScale1)
			{
				currentTimeToLag += Time.deltaTime;
				if (currentTimeToLag > maxTimeToLag)
				{
					SetLagTimes(-5);
				}
			}
			else
			{
				currentTimeToLag -= 1.2f * Time.deltaTime;
				if (currentTimeToLag < 0f)
				{
					SetLagTimes(5);
				}
			}
		}
		else if (Time.timeScale == 2f)
		{
			if (Time.unscaledDeltaTime > minFPStoLagDeltaTimeScale2)
			{
				currentTimeToLag += Time.deltaTime;
				if (currentTimeToLag > maxTimeToLag)
				{
					SetLagTimes(-5);
				}
			}
			else
			{
				currentTimeToLag -= Time.deltaTime;
				if (currentTimeToLag < 0f)
				{
					SetLagTimes(5);
				}
			}
		}
	}

	/// <summary>
	/// Fixed step is 1/(target*scale) times 60/target; with target 60 and scale 2 that is 1/120.
	/// Scale 0 uses the scale 1 values, avoiding division by zero.
	/// </summary>
	public static void SetTimeScale(float timeScale = 1f)
	{
		Time.timeScale = timeScale;
		if (timeScale == 0f)
		{
			Time.fixedDeltaTime = 1f / fps_Controller.GetTargetFPS() * (60f / fps_Controller.GetTargetFPS());
			Time.maximumDeltaTime = 1f / fps_Controller.GetMinFPS() * (60f / fps_Controller.GetTargetFPS());
		}
		else
		{
			Time.fixedDeltaTime = 1f / (fps_Controller.GetTargetFPS() * timeScale) * (60f / fps_Controller.GetTargetFPS());
			Time.maximumDeltaTime = 1f / (fps_Controller.GetMinFPS() * timeScale) * (60f / fps_Controller.GetTargetFPS());
		}
	}

	private void Update()
	{
		// Camera input and frame rate adaptation both stop while menus, aims or the start tutorial
		// are up.
		if (isCanChange())
		{
			if (!isHasFocus)
			{
				zoomCamera();
				moveCamera();
			}
			else
			{
				MoveToFocus();
			}
			if (!level_loader.isTest)
			{
				LagController();
			}
		}
	}

	//shift the camera so that the interface around the position fits on screen
	public static void FocusToPosition(Vector3 pos)
	{
		tempCameraToFocusPosition = cashTransform.position;
		Vector2 offset = cashTransform.position - pos;
		Vector2 halfView = new Vector2(currentCamera.orthographicSize * aspectRatio, currentCamera.orthographicSize);
		float marginX = halfView.x - Mathf.Abs(offset.x);
		float marginY = halfView.y - Mathf.Abs(offset.y);
		if (marginX < sizeTowerInterface.x)
		{
			// Moves away from the side the point is nearest; with half width 640 and the point 500
			// right of centre, the margin is 140, so the camera shifts 160 toward the point.
			tempCameraToFocusPosition.x += -Mathf.Sign(offset.x) * (sizeTowerInterface.x - halfView.x + Mathf.Abs(offset.x));
			isHasFocus = true;
		}
		if (marginY < sizeTowerInterface.y)
		{
			tempCameraToFocusPosition.y += -Mathf.Sign(offset.y) * (sizeTowerInterface.y - halfView.y + Mathf.Abs(offset.y));
			isHasFocus = true;
		}
	}

	//move the camera to the focus position, cancelled by a touch
	private void MoveToFocus()
	{
		// A touch cancels the focus; the move below then heads toward zero for this frame.
		if (Input.touchCount > 0)
		{
			tempCameraToFocusPosition = Vector3.zero;
			isHasFocus = false;
		}
		float maxDistanceDelta = 500f;
		cashTransform.position = Vector3.MoveTowards(cashTransform.position, tempCameraToFocusPosition, maxDistanceDelta * Time.deltaTime);
		// Exact equality is reached because MoveTowards lands on the target once within one step.
		if (cashTransform.position == tempCameraToFocusPosition)
		{
			tempCameraToFocusPosition = Vector3.zero;
			isHasFocus = false;
		}
	}

	//scene camera zooming
	private void zoomCamera()
	{
		if (Input.touchCount == 2)
		{
			Touch touch = Input.GetTouch(0);
			Touch touch2 = Input.GetTouch(1);
			// Previous finger positions come from subtracting this frame's delta, so pinchShrink is
			// the shrink in pinch distance; pinching out gives a negative value and zooms in.
			Vector2 touchPrevPos = touch.position - touch.deltaPosition;
			Vector2 touch2PrevPos = touch2.position - touch2.deltaPosition;
			float prevDistance = (touchPrevPos - touch2PrevPos).magnitude;
			float distance = (touch.position - touch2.position).magnitude;
			float pinchShrink = prevDistance - distance;
			// The zoom anchor is captured once per pinch and reset when the pinch ends.
			if (zoomTo == Vector3.zero)
			{
				zoomTo = currentCamera.ScreenToWorldPoint(Input.mousePosition);
			}
			if (touch2.phase == TouchPhase.Moved || touch.phase == TouchPhase.Moved)
			{
				// At minimum size no more zoom happens, so the anchor correction is skipped.
				if (currentCamera.orthographicSize != ortoSizeMin)
				{
					cashTransform.position = Vector3.MoveTowards(cashTransform.position, -currentCamera.ScreenToWorldPoint(Input.mousePosition) + cashTransform.position + zoomTo, moveSpeed * Time.deltaTime);
				}
			}
			currentCamera.orthographicSize += curWidthToNormal * pinchShrink * speedZoom * Time.deltaTime;
			currentCamera.orthographicSize = Mathf.Max(currentCamera.orthographicSize, ortoSizeMin);
			currentCamera.orthographicSize = Mathf.Min(currentCamera.orthographicSize, ortoSizeMax);
			// Limits shrink as the view grows, so they are recomputed after every zoom change.
			maxXright = level.bounds.size.x / 2f - currentCamera.orthographicSize * aspectRatio;
			maxXleft = 0f - maxXright;
			maxYright = level.bounds.size.y / 2f - currentCamera.orthographicSize;
			maxYleft = 0f - maxYright;
			Vector3 position = cashTransform.position;
			position.x = Mathf.Clamp(position.x, maxXleft, maxXright);
			cashTransform.position = position;
			position = cashTransform.position;
			position.y = Mathf.Clamp(position.y, maxYleft, maxYright);
			cashTransform.position = position;
			// Resetting the drag origin stops a jump when the pinch ends and one finger keeps
			// dragging.
			dragOrigin = currentCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
		}
		else if (zoomTo != Vector3.zero)
		{
			zoomTo = Vector3.zero;
			if (Input.touchCount > 0)
			{
				// The remaining finger becomes the new drag origin.
				dragOrigin = currentCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
			}
		}
	}

	//scene camera moving
	private void moveCamera()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began)
		{
			dragOrigin = currentCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
			isPress = true;
		}
		if (Input.GetTouch(0).phase == TouchPhase.Canceled)
		{
			isPress = false;
		}
		if (isPress && Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			// Moves so the world point under the finger stays where the drag began.
			cashTransform.position = Vector3.MoveTowards(cashTransform.position, -currentCamera.ScreenToWorldPoint(Input.GetTouch(0).position) + cashTransform.position + dragOrigin, moveSpeed * Time.deltaTime);
			Vector3 position = cashTransform.position;
			position.x = Mathf.Clamp(position.x, maxXleft, maxXright);
			cashTransform.position = position;
			position = cashTransform.position;
			position.y = Mathf.Clamp(position.y, maxYleft, maxYright);
			cashTransform.position = position;
		}
	}

	//is moveling of camera possible or not 
	private bool isCanChange()
	{
		// The camera stays locked until the game start tutorial has been seen.
		if (!PrefManager.HasPref(PrefManager.AdviceGameStartGame))
		{
			return false;
		}
		if (WinGameMenu.IsShow || LoseGameMenu.IsShow || game_menu_interface.isShow || GameBonusMenuController.IsShow)
		{
			// Cleared so a drag does not continue after the menu closes.
			isPress = false;
			return false;
		}
		// Any active gun or aiming icon blocks camera movement so touches go to that control.
		for (int i = 0; i < gun_ico.childCount; i++)
		{
			if (gun_ico.GetChild(i).gameObject.activeSelf)
			{
				return false;
			}
		}
		for (int j = 0; j < aim_air_ico.childCount; j++)
		{
			if (aim_air_ico.GetChild(j).gameObject.activeSelf)
			{
				return false;
			}
		}
		for (int k = 0; k < aim_bomb_help_ico.childCount; k++)
		{
			if (aim_bomb_help_ico.GetChild(k).gameObject.activeSelf)
			{
				return false;
			}
		}
		return true;
	}
}
