/*
 * Turns the camera this component sits on into the left eye of a stereo pair and mixes both eyes
 * onto a full-screen UI image. AddCamera must run once before anything happens. It builds a
 * right-eye camera and a focus object as children of the left camera, plus a UI camera holding the
 * mixing image. Each Update then copies the left camera's settings to the right, pushes the
 * current settings into the persisted data object, shifts and aims the cameras around the focus,
 * and sizes the render textures and mixing shader to the quality. Static methods read and write
 * the single registered instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class GARLARIA_GlassesFree3D : MonoBehaviour
{
	/// <summary>
	/// Persisted copy of the settings. Awake loads it, and each Update writes the serialized fields
	/// back into it so that changes reach PlayerPrefs.
	/// </summary>
	private GARLARIA_GlassesFree3DData m_GlassesFree3DData = new GARLARIA_GlassesFree3DData();

	/// <summary>
	/// Set in Awake and cleared on quit. The static API works on this instance and falls back to
	/// false or 0 while it is null.
	/// </summary>
	private static GARLARIA_GlassesFree3D m_GlassesFree3D;
	private bool m_Init = false;
	private Camera m_LeftCamera;
	private Camera m_RightCamera;
	private GameObject m_FocusGO;
	private RenderTexture m_LeftEyesRenderTexture;
	private RenderTexture m_RightEyesRenderTexture;
	private Image m_3DPanelImage;
	
	/// <summary>
	/// Sentinel meaning the left camera's centre x has not been recorded yet; the first call of
	/// UpdateDistanceOfEyes replaces it.
	/// </summary>
	private const float m_fDefaultMainCameraPosX = -10000f;
	[SerializeField]
	private bool m_B_3DMode = true;
	[SerializeField, Range(0f, 1f)]
	private float m_F_DistanceOfEyes = 0.08f;
	/// <summary>
	/// Left camera local x without the eye shift, i.e. the centre between the eyes. In 3D the left
	/// camera sits at this minus the focus object's local x.
	/// </summary>
	private float m_fMainCameraPosX = m_fDefaultMainCameraPosX;
	[SerializeField]
	private float m_F_DistanceOfFocus = 100f;
	[SerializeField, Range(GARLARIA_PlayerPrefsValue.Quality_Min, GARLARIA_PlayerPrefsValue.Quality_Max)]
	private float m_F_Quality = 1f;

    private Shader m_ShaderTextureMixed0;
    private Shader m_ShaderTextureMixed1;
	/// <summary>
	/// Set to 0 or 1 by CheckMixedStrategy. The starting -1 matches neither mode, so the first 3D
	/// frame always sets up the shader and textures.
	/// </summary>
	private int m_nMixedMode = -1;
	private int tempMixedMode = -1;
	private int renderTextureWidth = -1;
	private int renderTextureHeight = -1;

	/// <summary>
	/// Set when the eye shift or focus distance moves the focus object. Update then runs
	/// LookAtFocus once and clears it.
	/// </summary>
	private bool m_bLookEnabled = false;

	public static GARLARIA_GlassesFree3D Instance()
	{
		return m_GlassesFree3D;
	}

	/// <summary>
	/// Registers this as the instance, so a later Awake replaces an earlier one. It then copies the
	/// data values, saved or default, over the inspector values.
	/// </summary>
	void Awake()
	{
		m_GlassesFree3D = this;

		m_GlassesFree3DData.InitData();

		m_B_3DMode = m_GlassesFree3DData.Mode3D;
		m_F_DistanceOfEyes = m_GlassesFree3DData.DistanceOfEyes;
		m_F_DistanceOfFocus = m_GlassesFree3DData.DistanceOfFocus;
		m_F_Quality = m_GlassesFree3DData.Quality;
	}

	void Update()
	{
		// Nothing runs until AddCamera has succeeded.
		if (!m_Init)
		{
			return;
		}

		// Order matters here. Positions are updated before LookAtFocus so it aims at this frame's
		// focus. CheckQuality clamps and stores quality before CheckMixedStrategy reads it back
		// from the data object.
		SimpleSynchronizeCameras();
		CheckMode();
		CheckDistanceOfEyes();
		CheckDistanceOfFocus();
		if (m_bLookEnabled)
		{
			LookAtFocus();
			m_bLookEnabled = false;
		}
		CheckQuality();
		CheckMixedStrategy();
	}

	/// <summary>
	/// Frees the eye textures and clears the instance, so static calls made after quit return
	/// defaults.
	/// </summary>
	void OnApplicationQuit()
	{
		if (m_LeftEyesRenderTexture != null)
		{
			m_LeftEyesRenderTexture.Release();
			m_LeftEyesRenderTexture = null;
		}

		if (m_RightEyesRenderTexture)
		{
			m_RightEyesRenderTexture.Release();
			m_RightEyesRenderTexture = null;
		}

		m_GlassesFree3D = null;
	}

	/// <summary>
	/// Must be called once to start the effect. cameraDepth is given to the UI camera that shows
	/// the mixed image.
	/// </summary>
	public void AddCamera(int cameraDepth = 1)
	{
		m_LeftCamera = gameObject.GetComponent<Camera>();
		// Without a Camera on this GameObject, m_Init stays false and Update keeps returning
		// early.
		if (m_LeftCamera == null)
		{
			Debug.LogError("GARLARIA_GlassesFree3D must added to the camera!!");
			return;
		}

        m_ShaderTextureMixed0 = Shader.Find("Unlit/GARLARIA_TextureMixed0");
        m_ShaderTextureMixed1 = Shader.Find("Unlit/GARLARIA_TextureMixed1");

		// The right camera is a child of the left one, so it follows the left camera's moves and
		// turns. UpdateDistanceOfEyes and LookAtFocus counter-move the children to offset this.
		GameObject goRight = new GameObject();
		m_RightCamera = goRight.AddComponent<Camera>();
		goRight.name = "GARLARIA_RightCamera";
		goRight.transform.SetParent(transform);
		goRight.transform.localEulerAngles = Vector3.zero;
		goRight.transform.localPosition = Vector3.zero;
		goRight.transform.localScale = Vector3.one;

		// Empty marker whose local position holds the eye shift in x and the focus distance in z,
		// relative to the left camera.
		m_FocusGO = new GameObject();
		m_FocusGO.name = "GARLARIA_Focus";
		m_FocusGO.transform.SetParent(transform);
		m_FocusGO.transform.localEulerAngles = Vector3.zero;
		m_FocusGO.transform.localPosition = Vector3.zero;
		m_FocusGO.transform.localScale = Vector3.one;

		// Loads the GARLARIA_UICamera prefab from a Resources folder. The image below is placed
		// under its child named Canvas.
		GameObject goUICamera = Instantiate(Resources.Load<GameObject>("GARLARIA_UICamera"));
		goUICamera.transform.SetParent(transform);
		goUICamera.transform.localEulerAngles = Vector3.zero;
		goUICamera.transform.localPosition = Vector3.zero;
		goUICamera.transform.localScale = Vector3.one;
		goUICamera.GetComponent<Camera>().depth = cameraDepth;

        GameObject go3DImage = new GameObject();
        m_3DPanelImage = go3DImage.AddComponent<Image>();
        go3DImage.name = "GARLARIA_3DImage";
        go3DImage.transform.SetParent(goUICamera.transform.Find("Canvas"));
        RectTransform rectTransform3DImage = go3DImage.GetComponent<RectTransform>();
        rectTransform3DImage.anchorMin = Vector2.zero;
        rectTransform3DImage.anchorMax = Vector2.one;
        rectTransform3DImage.offsetMin = Vector2.zero;
        rectTransform3DImage.offsetMax = Vector2.zero;
        rectTransform3DImage.localEulerAngles = Vector3.zero;
        rectTransform3DImage.localPosition = Vector3.zero;
        rectTransform3DImage.localScale = Vector3.one;
        // Starts with the first mixing shader. CheckMixedStrategy later swaps the shader on this
        // same material instance.
        m_3DPanelImage.material = new Material(m_ShaderTextureMixed0);

		m_Init = true;
	}

	/// <summary>
	/// 简单的同步左右眼相机的参数属性，除了已经控制了的eulerAngles和position,右眼相机会同步左眼相机的参数属性
	/// </summary>
	private void SimpleSynchronizeCameras()
	{
		if (m_LeftCamera != null && m_RightCamera != null)
		{
			if (m_LeftCamera.enabled != m_RightCamera.enabled)
			{
				m_RightCamera.enabled = m_LeftCamera.enabled;
			}
			if (m_LeftCamera.clearFlags != m_RightCamera.clearFlags)
			{
				m_RightCamera.clearFlags = m_LeftCamera.clearFlags;
			}
			if (m_LeftCamera.cullingMask != m_RightCamera.cullingMask)
			{
				m_RightCamera.cullingMask = m_LeftCamera.cullingMask;
			}
			if (m_LeftCamera.backgroundColor != m_RightCamera.backgroundColor)
			{
				m_RightCamera.backgroundColor = m_LeftCamera.backgroundColor;
			}
			// Float fields are compared with a tolerance, so the right camera is written only when
			// the values really differ.
			if(!GARLARIA_Math.IsEqual_Float(m_LeftCamera.fieldOfView, m_RightCamera.fieldOfView))
			{
				m_RightCamera.fieldOfView = m_LeftCamera.fieldOfView;
			}
			if(!GARLARIA_Math.IsEqual_Float(m_LeftCamera.farClipPlane, m_RightCamera.farClipPlane))
			{
				m_RightCamera.farClipPlane = m_LeftCamera.farClipPlane;
			}
			if(!GARLARIA_Math.IsEqual_Float(m_LeftCamera.nearClipPlane, m_RightCamera.nearClipPlane))
			{
				m_RightCamera.nearClipPlane = m_LeftCamera.nearClipPlane;
			}
			if(!GARLARIA_Math.IsEqual_Float(m_LeftCamera.depth, m_RightCamera.depth))
			{
				m_RightCamera.depth = m_LeftCamera.depth;
			}
		}
	}

	/// <summary>
	/// 开启3D模式
	/// </summary>
	public static void Open3DMode()
	{
		if (m_GlassesFree3D != null)
		{
			m_GlassesFree3D.m_B_3DMode = true;
		}
	}

	/// <summary>
	/// 关闭3D模式
	/// </summary>
	public static void Close3DMode()
	{
		if (m_GlassesFree3D != null)
		{
			m_GlassesFree3D.m_B_3DMode = false;
		}
	}

	/// <summary>
	/// 返回3D模式状态,返回true，则当前是3D模式。返回false,则当前是2D模式。
	/// </summary>
	public static bool Is3DMode()
	{
		if (m_GlassesFree3D != null)
		{
			return m_GlassesFree3D.m_B_3DMode;
		}
		return false;
	}

	/// <summary>
	/// 设置左右眼之间的距离
	/// </summary>
	/// <param name="distance">眼睛之间的距离，数值范围0-1</param>
	public static void SetDistanceOfEyes(float distance)
	{
		if (m_GlassesFree3D != null)
		{
			// Stored as given. The next Update saves it and moves the cameras through
			// CheckDistanceOfEyes.
			m_GlassesFree3D.m_F_DistanceOfEyes = distance;
		}
	}

	/// <summary>
	/// 获取左右眼相机的距离
	/// </summary>
	public static float GetDistanceOfEyes()
	{
		if (m_GlassesFree3D != null)
		{
			return m_GlassesFree3D.m_F_DistanceOfEyes;
		}
		return 0;
	}

	/// <summary>
	/// 设置裸眼3D的聚焦距离
	/// </summary>
	/// <param name="distance">焦点的位置,聚焦距离，单位世界空间的米</param>
	public static void SetDistanceOfFocus(float distance)
	{
		if (m_GlassesFree3D != null)
		{
			m_GlassesFree3D.m_F_DistanceOfFocus = distance;
		}
	}

	/// <summary>
	/// 获取聚焦点的距离
	/// </summary>
	/// <returns>聚焦点距离</returns>
	public static float GetDistanceOfFocus()
	{
		if (m_GlassesFree3D != null)
		{
			return m_GlassesFree3D.m_F_DistanceOfFocus;
		}
		return 0;
	}

    /// <summary>
    /// 设置3D质量
    /// </summary>
    /// <param name="quality">质量数值范围为0.1-1</param>
	public static void SetQuality(float quality)
	{
		if (m_GlassesFree3D != null)
		{
			// Out-of-range values are logged and clamped; for example, 1.5 becomes 1 and 0.05
			// becomes 0.1.
			if (quality < GARLARIA_PlayerPrefsValue.Quality_Min)
			{
				Debug.LogError("Set3DQuality: Quality values are illegal!! Values range from 0.1 to 1!");
				quality = GARLARIA_PlayerPrefsValue.Quality_Min;
			}
			else if (quality > GARLARIA_PlayerPrefsValue.Quality_Max)
			{
				Debug.LogError("Set3DQuality: Quality values are illegal!! Values range from 0.1 to 1!");
				quality = GARLARIA_PlayerPrefsValue.Quality_Max;
			}
			m_GlassesFree3D.m_F_Quality = quality;
		}
	}

	/// <summary>
	/// 获取3D质量
	/// </summary>
	/// <returns>3D质量</returns>
	public static float GetQuality()
	{
		if (m_GlassesFree3D != null)
		{
			return m_GlassesFree3D.m_F_Quality;
		}
		return 0;
	}

	private void CheckMode()
	{
		// Runs every frame, but the data setter writes PlayerPrefs only when the mode actually
		// changes.
		m_GlassesFree3DData.Mode3D = m_B_3DMode;
		UpdateMode();
	}

	private void UpdateMode()
	{
		if (m_RightCamera != null && m_3DPanelImage != null)
		{
			// The right camera and the mixed image are shown only in 3D. In 2D CheckMixedStrategy
			// makes the left camera render straight to the screen.
			if (m_B_3DMode)
			{
				m_RightCamera.gameObject.SetActive(true);
                m_3DPanelImage.gameObject.SetActive(true);
			}
			else
			{
				m_RightCamera.gameObject.SetActive(false);
                m_3DPanelImage.gameObject.SetActive(false);
			}
		}
	}

	private void CheckDistanceOfEyes()
	{
		// First branch handles a new eye distance; the second re-applies it when the focus
		// object's x differs from where the mode puts it: the eye distance in 3D, 0 in 2D.
		if (!GARLARIA_Math.IsEqual_Float(m_F_DistanceOfEyes, m_GlassesFree3DData.DistanceOfEyes))
		{
			// Saves the new distance before the cameras are moved.
			m_GlassesFree3DData.DistanceOfEyes = m_F_DistanceOfEyes;
			UpdateDistanceOfEyes();
		}
		else if (m_FocusGO != null && !GARLARIA_Math.IsEqual_Float(m_B_3DMode ? m_F_DistanceOfEyes : 0f, m_FocusGO.transform.localPosition.x))
		{
			UpdateDistanceOfEyes();
		}
	}

	/// <summary>
	/// Shifts the left camera by the eye distance and moves its children the opposite way, so the
	/// focus stays centred between the eyes. With distance 0.08 and focus x 0: left camera x -0.08,
	/// focus local x +0.08 (world x unchanged), right camera local x +0.16 (world x +0.08).
	/// </summary>
	private void UpdateDistanceOfEyes()
	{
		if (m_FocusGO != null && m_LeftCamera != null && m_RightCamera != null)
		{
			float focusPosX = m_FocusGO.transform.localPosition.x;
			bool isDirty = false;
			// On the first call, the current left camera x is recorded as the centre.
			if (GARLARIA_Math.IsEqual_Float(m_fMainCameraPosX, m_fDefaultMainCameraPosX))
			{
				m_fMainCameraPosX = m_LeftCamera.transform.localPosition.x;
			}
			else if (!GARLARIA_Math.IsEqual_Float(m_fMainCameraPosX - focusPosX, m_LeftCamera.transform.localPosition.x))
			{
				isDirty = true;
				m_fMainCameraPosX = m_LeftCamera.transform.localPosition.x;
			}

			if (!m_B_3DMode)
			{
				// In 2D the shift is undone so the focus returns to local x 0. For example, a
				// focus x of 0.08 moves the left camera +0.08 and its children -0.08.
				if (!GARLARIA_Math.IsEqual_Float(focusPosX, 0))
				{
					if (!isDirty)
					{
						// When dirty, the left camera already sits at the newly recorded centre,
						// so it is not moved back.
						AddLocalPositionX(m_LeftCamera.transform, focusPosX);
					}
					foreach (Transform trans in m_LeftCamera.transform)
					{
						AddLocalPositionX(trans, -focusPosX);
					}
					// The right camera was already shifted once as a child in the loop above, so
					// this second shift doubles its local offset.
					AddLocalPositionX(m_RightCamera.transform, -focusPosX);
					m_bLookEnabled = true;
				}
			}
			else
			{
				// In 3D the focus is brought to a local x equal to the eye distance. For example,
				// a distance of 0.08 with the focus at 0.05 gives an offsetX of 0.03. The left
				// camera then moves -0.03 and its children +0.03.
				if (!GARLARIA_Math.IsEqual_Float(focusPosX, m_F_DistanceOfEyes) || isDirty)
				{
					float offsetX = m_F_DistanceOfEyes - focusPosX;
					if (isDirty)
					{
						// When dirty, the camera was just recentred, so the full eye distance is
						// subtracted instead of the difference.
						AddLocalPositionX(m_LeftCamera.transform, -m_F_DistanceOfEyes);
					}
					else
					{
						AddLocalPositionX(m_LeftCamera.transform, -offsetX);
					}
					foreach (Transform trans in m_LeftCamera.transform)
					{
						AddLocalPositionX(trans, offsetX);
					}
					AddLocalPositionX(m_RightCamera.transform, offsetX);
					m_bLookEnabled = true;
				}
			}
		}
	}

	private void AddLocalPositionX(Transform destination, float value)
	{
		// Changes smaller than the float tolerance are skipped.
		if (destination != null && !GARLARIA_Math.IsEqual_Float(value, 0))
		{
			Vector3 localPos = destination.localPosition;
			localPos.x += value;
			destination.localPosition = localPos;
		}
	}

	private void CheckDistanceOfFocus()
	{
		m_GlassesFree3DData.DistanceOfFocus = m_F_DistanceOfFocus;
		UpdateDistanceOfFocus();
	}

	private void UpdateDistanceOfFocus()
	{
		if (m_FocusGO != null)
		{
			// The focus z is its distance in front of the left camera in local space. Moving it
			// requests a new aim.
			if (!GARLARIA_Math.IsEqual_Float(m_F_DistanceOfFocus, m_FocusGO.transform.localPosition.z))
			{
				Vector3 localPos = m_FocusGO.transform.localPosition;
				localPos.z = m_F_DistanceOfFocus;
				m_FocusGO.transform.localPosition = localPos;
				m_bLookEnabled = true;
			}
		}
	}

	/// <summary>
	/// Aims the eyes at the focus object. Any local yaw on the focus is first moved onto the left
	/// camera and undone on its children. In 3D the left camera is then turned in yaw only toward
	/// the focus, and its children are turned back by the same angle.
	/// </summary>
	private void LookAtFocus()
	{
		if (m_FocusGO != null && m_LeftCamera != null && m_RightCamera != null)
		{
			float focusEulerAnglesY = m_FocusGO.transform.localEulerAngles.y;
			if (!m_B_3DMode)
			{
				if (!GARLARIA_Math.IsEqual_Float(focusEulerAnglesY, 0))
				{
					AddLocalEulerAnglesY(m_LeftCamera.transform, focusEulerAnglesY);
					foreach (Transform trans in m_LeftCamera.transform)
					{
						AddLocalEulerAnglesY(trans, -focusEulerAnglesY);
					}
					AddLocalEulerAnglesY(m_RightCamera.transform, -focusEulerAnglesY);
				}
			}
			else
			{
				if (!GARLARIA_Math.IsEqual_Float(focusEulerAnglesY, 0))
				{
					AddLocalEulerAnglesY(m_LeftCamera.transform, focusEulerAnglesY);
					foreach (Transform trans in m_LeftCamera.transform)
					{
						AddLocalEulerAnglesY(trans, -focusEulerAnglesY);
					}
					AddLocalEulerAnglesY(m_RightCamera.transform, -focusEulerAnglesY);
				}
				// A temporary copy of the focus pose, placed under the left camera's parent,
				// serves as the LookAt target and is destroyed below.
				GameObject goTempForFocus = new GameObject();
				goTempForFocus.transform.SetParent(m_LeftCamera.transform.parent);
				goTempForFocus.transform.position = m_FocusGO.transform.position;
				goTempForFocus.transform.eulerAngles = m_FocusGO.transform.eulerAngles;
				Vector3 eulerAnglesBefore = m_LeftCamera.transform.localEulerAngles;
				m_LeftCamera.transform.LookAt(goTempForFocus.transform);
				Vector3 eulerAnglesAfter = m_LeftCamera.transform.localEulerAngles;
				// Only the yaw from LookAt is kept, and pitch and roll are restored. With the
				// focus at local (0.08, 0, 100), the yaw changes by about atan(0.08 / 100), which
				// is roughly 0.046 degrees.
				eulerAnglesAfter.x = eulerAnglesBefore.x;
				eulerAnglesAfter.z = eulerAnglesBefore.z;
				m_LeftCamera.transform.localEulerAngles = eulerAnglesAfter;
				float offsetAnglesY = eulerAnglesAfter.y - eulerAnglesBefore.y;
				foreach (Transform trans in m_LeftCamera.transform)
				{
					AddLocalEulerAnglesY(trans, -offsetAnglesY);
				}
				// The right camera is counter-turned once as a child and again here. Relative to
				// the left camera's parent, it therefore ends at minus the left camera's turn:
				// +0.046 degrees for the left eye gives -0.046 for the right.
				AddLocalEulerAnglesY(m_RightCamera.transform, -offsetAnglesY);
				// Destroy is deferred to the end of the frame, after the LookAt above has used the
				// object.
				Destroy(goTempForFocus);
			}
		}
	}

	private void AddLocalEulerAnglesY(Transform destination, float value)
	{
		if (destination != null && !GARLARIA_Math.IsEqual_Float(value, 0))
		{
			Vector3 localEuler = destination.localEulerAngles;
			localEuler.y += value;
			destination.localEulerAngles = localEuler;
		}
	}

	private void CheckQuality()
	{
		// Catches out-of-range values set in the inspector, logging each frame it happens, before
		// the quality is stored.
		if (m_F_Quality < GARLARIA_PlayerPrefsValue.Quality_Min)
		{
			Debug.LogError("CheckQuality: Quality value is illegal!! Value range from 0.1 to 1!");
			m_F_Quality = GARLARIA_PlayerPrefsValue.Quality_Min;
		}
		else if (m_F_Quality > GARLARIA_PlayerPrefsValue.Quality_Max)
		{
			Debug.LogError("CheckQuality: Quality value is illegal!! Value range from 0.1 to 1!");
			m_F_Quality = GARLARIA_PlayerPrefsValue.Quality_Max;
		}
		m_GlassesFree3DData.Quality = m_F_Quality;
	}

	private void CheckMixedStrategy()
	{
		// In 2D the left camera draws straight to the screen and its texture is freed. The right
		// texture is left as is while the right camera is inactive.
		if (!m_GlassesFree3DData.Mode3D)
		{
			if (m_LeftCamera != null)
			{
				m_LeftCamera.targetTexture = null;
			}
			if (m_LeftEyesRenderTexture != null)
			{
				m_LeftEyesRenderTexture.Release();
				m_LeftEyesRenderTexture = null;
			}
			return;
		}

		// Eye textures use the screen size scaled by quality and truncated; for example, 1920x1080
		// at quality 0.5 gives 960x540.
		renderTextureWidth = (int)(Screen.width * m_F_Quality);
		renderTextureHeight = (int)(Screen.height * m_F_Quality);
		// Quality above 0.8 selects mode 0, where only the right eye renders to a texture. Quality
		// of 0.8 or below, including exactly 0.8, selects mode 1, where both eyes render to
		// textures.
		if (m_GlassesFree3DData.Quality > 0.8f)
		{
			tempMixedMode = 0;
		}
		else
		{
			tempMixedMode = 1;
		}

		// The shader is swapped only when the mode changes. Textures bound here may be replaced
		// below, and they are rebound whenever they are recreated.
		if (m_nMixedMode != tempMixedMode)
		{
			m_nMixedMode = tempMixedMode;

			if (m_nMixedMode == 0)
			{
				// Mode 0 needs no left texture, so the left camera goes back to drawing to the
				// screen.
				if (m_LeftEyesRenderTexture != null)
				{
					m_LeftEyesRenderTexture.Release();
					Destroy(m_LeftEyesRenderTexture);
					m_LeftEyesRenderTexture = null;
				}

				if (m_LeftCamera != null)
				{
					m_LeftCamera.targetTexture = null;
				}

                if (m_3DPanelImage != null && m_ShaderTextureMixed0 != null)
                {
                    // Mode 0 passes the screen width in _Value and the right eye in _MainTex1.
                    m_3DPanelImage.material.shader = m_ShaderTextureMixed0;
					m_3DPanelImage.material.SetInt("_Value", Screen.width);
                    m_3DPanelImage.material.SetTexture("_MainTex1", m_RightEyesRenderTexture);
                }
			}
			else
			{
                if (m_3DPanelImage != null && m_ShaderTextureMixed1 != null)
                {
                    // Mode 1 binds the left eye to _MainTex1 and the right eye to _MainTex2, with
                    // the screen width in _Value.
                    m_3DPanelImage.material.shader = m_ShaderTextureMixed1;
					m_3DPanelImage.material.SetInt("_Value", Screen.width);
                    m_3DPanelImage.material.SetTexture("_MainTex1", m_LeftEyesRenderTexture);
                    m_3DPanelImage.material.SetTexture("_MainTex2", m_RightEyesRenderTexture);
                }
			}
		}

		if (m_nMixedMode == 0)
		{
			// The texture is recreated when it is missing or when a change in screen size or
			// quality alters its size. The old one is released and destroyed first.
			if (m_RightEyesRenderTexture == null || m_RightEyesRenderTexture.width != renderTextureWidth || m_RightEyesRenderTexture.height != renderTextureHeight)
			{
				if (m_RightEyesRenderTexture != null)
				{
					m_RightEyesRenderTexture.Release();
					Destroy(m_RightEyesRenderTexture);
				}

				// Uses a 24-bit depth buffer. The camera's target and the material slot are then
				// pointed at the new texture.
				m_RightEyesRenderTexture = new RenderTexture(renderTextureWidth, renderTextureHeight, 24);
				if (m_RightCamera != null)
				{
					m_RightCamera.targetTexture = m_RightEyesRenderTexture;
				}
                if (m_3DPanelImage != null)
                {
                    m_3DPanelImage.material.SetTexture("_MainTex1", m_RightEyesRenderTexture);
					m_3DPanelImage.material.SetInt("_Value", Screen.width);
                }
			}
		}
		else
		{
			if (m_LeftEyesRenderTexture == null || m_LeftEyesRenderTexture.width != renderTextureWidth || m_LeftEyesRenderTexture.height != renderTextureHeight)
			{
				if (m_LeftEyesRenderTexture != null)
				{
					m_LeftEyesRenderTexture.Release();
					Destroy(m_LeftEyesRenderTexture);
				}

				m_LeftEyesRenderTexture = new RenderTexture(renderTextureWidth, renderTextureHeight, 24);
				if (m_LeftCamera != null)
				{
					m_LeftCamera.targetTexture = m_LeftEyesRenderTexture;
				}
                if (m_3DPanelImage != null)
                {
                    m_3DPanelImage.material.SetTexture("_MainTex1", m_LeftEyesRenderTexture);
					m_3DPanelImage.material.SetInt("_Value", Screen.width);
                }
			}
			// The right texture is shared with mode 0, so after a switch from mode 0 it is reused
			// if its size still matches.
			if (m_RightEyesRenderTexture == null || m_RightEyesRenderTexture.width != renderTextureWidth || m_RightEyesRenderTexture.height != renderTextureHeight)
			{
				if (m_RightEyesRenderTexture != null)
				{
					m_RightEyesRenderTexture.Release();
					Destroy(m_RightEyesRenderTexture);
				}

				m_RightEyesRenderTexture = new RenderTexture(renderTextureWidth, renderTextureHeight, 24);
				if (m_RightCamera != null)
				{
					m_RightCamera.targetTexture = m_RightEyesRenderTexture;
				}
                if (m_3DPanelImage != null)
                {
                    m_3DPanelImage.material.SetTexture("_MainTex2", m_RightEyesRenderTexture);
					m_3DPanelImage.material.SetInt("_Value", Screen.width);
                }
			}
		}
	}
}
