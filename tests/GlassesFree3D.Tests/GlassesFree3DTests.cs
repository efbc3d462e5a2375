using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The component's instance and PlayerPrefs are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives GARLARIA_GlassesFree3D on the stand-in engine the way the example does, and reads the
/// results off the engine objects.
/// </summary>
public class GlassesFree3DTests : IDisposable
{
	public GlassesFree3DTests()
	{
		PlayerPrefs.DeleteAll();
	}

	public void Dispose()
	{
		StandInPlayer.Quit();
	}

	/// <summary>
	/// The depth given to AddCamera ends up on the UI camera's Camera, as the first test checks
	/// with 2.
	/// </summary>
	private static GameObject MainCamera(int cameraDepth = 1)
	{
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<GARLARIA_GlassesFree3D>().AddCamera(cameraDepth);
		return mainCamera;
	}

	private static Camera RightCamera(GameObject mainCamera)
	{
		return mainCamera.transform.Find("GARLARIA_RightCamera").GetComponent<Camera>();
	}

	private static Image Image3D(GameObject mainCamera)
	{
		// Each Find returns null for a missing name, so a renamed child fails here with
		// NullReferenceException rather than with an assertion.
		return mainCamera.transform.Find("GARLARIA_UICamera(Clone)").Find("Canvas").Find("GARLARIA_3DImage").GetComponent<Image>();
	}

	/// <summary>
	/// World yaw in -180..180 degrees.
	/// </summary>
	private static float Yaw(Transform transform)
	{
		float yaw = transform.eulerAngles.y;
		return yaw > 180f ? yaw - 360f : yaw;
	}

	[Fact]
	public void AddCameraBuildsTheRigOnACameraAndNothingWithoutOne()
	{
		GameObject mainCamera = MainCamera(2);
		Assert.NotNull(RightCamera(mainCamera));
		Assert.NotNull(mainCamera.transform.Find("GARLARIA_Focus"));
		Assert.Equal(2f, mainCamera.transform.Find("GARLARIA_UICamera(Clone)").GetComponent<Camera>().depth);
		Image image = Image3D(mainCamera);
		RectTransform rect = image.GetComponent<RectTransform>();
		// The image stretches over its whole canvas: anchors run from (0,0) to (1,1) and there are
		// no offsets.
		Assert.Equal((Vector2.zero, Vector2.one, Vector2.zero, Vector2.zero), (rect.anchorMin, rect.anchorMax, rect.offsetMin, rect.offsetMax));
		Assert.Equal("Unlit/GARLARIA_TextureMixed0", image.material.shader.name);

		// Without a Camera the plug-in adds no children: after a setter and a frame, the object
		// has not moved and no eye distance is stored.
		GameObject noCamera = new GameObject("No Camera");
		noCamera.AddComponent<GARLARIA_GlassesFree3D>().AddCamera(2);
		GARLARIA_GlassesFree3D.SetDistanceOfEyes(0.1f);
		StandInPlayer.Frame();
		Assert.Empty(noCamera.transform);
		Assert.Equal(Vector3.zero, noCamera.transform.position);
		Assert.False(PlayerPrefs.HasKey(GARLARIA_PlayerPrefsKeys.DistanceOfEyes));
	}

	[Fact]
	public void Close3DModeUndoesTheShiftAndTurnAndOpen3DModeRedoesThem()
	{
		GameObject mainCamera = MainCamera();
		Transform left = mainCamera.transform;
		// Quality 0.5 gives the left camera a texture, so closing 3D mode must also put it back on
		// the screen.
		GARLARIA_GlassesFree3D.SetQuality(0.5f);
		StandInPlayer.Frame();

		GARLARIA_GlassesFree3D.Close3DMode();
		StandInPlayer.Frame();
		Assert.False(GARLARIA_GlassesFree3D.Is3DMode());
		Assert.False(RightCamera(mainCamera).gameObject.activeSelf);
		Assert.False(Image3D(mainCamera).gameObject.activeSelf);
		Assert.Null(mainCamera.GetComponent<Camera>().targetTexture);
		// The left eye is the main camera itself: in 2D mode it is back at x 0 with no turn.
		Assert.Equal(0f, left.position.x, 4);
		Assert.Equal(0f, Yaw(left), 3);

		GARLARIA_GlassesFree3D.Open3DMode();
		StandInPlayer.Frame();
		// Reopening shifts it left by the default eye distance and turns it right, toward the
		// focus.
		Assert.Equal(-GARLARIA_DefaultValue.DefaultDistanceOfEyes, left.position.x, 4);
		Assert.True(Yaw(left) > 0.001f);
		Assert.True(RightCamera(mainCamera).gameObject.activeSelf);
		Assert.True(Image3D(mainCamera).gameObject.activeSelf);
	}

	[Fact]
	public void RightCameraCopiesTheLeftCameraEachFrame()
	{
		GameObject mainCamera = MainCamera();
		Camera left = mainCamera.GetComponent<Camera>();
		// Each property differs from its default, so one frame shows it copied to the right
		// camera.
		left.enabled = false;
		left.clearFlags = CameraClearFlags.SolidColor;
		left.cullingMask = 5;
		left.backgroundColor = new Color(1f, 0.5f, 0.25f, 1f);
		left.fieldOfView = 45f;
		left.nearClipPlane = 0.5f;
		left.farClipPlane = 500f;
		left.depth = -1f;
		StandInPlayer.Frame();
		Camera right = RightCamera(mainCamera);
		Assert.Equal((false, CameraClearFlags.SolidColor, 5, new Color(1f, 0.5f, 0.25f, 1f)), (right.enabled, right.clearFlags, right.cullingMask, right.backgroundColor));
		Assert.Equal((45f, 0.5f, 500f, -1f), (right.fieldOfView, right.nearClipPlane, right.farClipPlane, right.depth));
	}

	[Fact]
	public void EyeDistanceShiftsTheEyesApartAroundTheFocus()
	{
		GameObject mainCamera = MainCamera();
		// With the rig at x = 2, the eyes must sit around the rig's position: for 0.1, the left
		// eye is at 1.9 and the right at 2.1.
		mainCamera.transform.position = new Vector3(2f, 0f, 0f);
		Transform right = RightCamera(mainCamera).transform;
		Transform focus = mainCamera.transform.Find("GARLARIA_Focus");
		// A second value replaces the shift rather than adding to it: at 0.05 the left eye is at
		// 1.95, not 1.85.
		foreach (float distance in new[] { 0.1f, 0.05f })
		{
			GARLARIA_GlassesFree3D.SetDistanceOfEyes(distance);
			StandInPlayer.Frame();
			Assert.Equal(distance, GARLARIA_GlassesFree3D.GetDistanceOfEyes());
			Assert.Equal(2f - distance, mainCamera.transform.position.x, 4);
			Assert.Equal(2f + distance, right.position.x, 3);
			// Seen from the left eye, the focus is halfway to the right eye.
			Assert.Equal(distance, focus.localPosition.x, 4);
			// The right eye sits at twice the eye distance in the left eye's space, 0.2 for 0.1.
			Assert.Equal(2f * distance, right.localPosition.x, 4);
		}
	}

	[Fact]
	public void FocusDistanceTurnsTheEyesTowardTheFocus()
	{
		GameObject mainCamera = MainCamera();
		Transform right = RightCamera(mainCamera).transform;
		GARLARIA_GlassesFree3D.SetDistanceOfEyes(0.05f);
		foreach (float distance in new[] { 10f, 20f })
		{
			GARLARIA_GlassesFree3D.SetDistanceOfFocus(distance);
			StandInPlayer.Frame();
			// Each eye turns by atan of its offset over the focus distance: about 0.2865 degrees
			// at 10 and 0.1432 at 20, positive for the left eye and negative for the right.
			float yaw = MathF.Atan(0.05f / distance) * 180f / MathF.PI;
			Assert.Equal(distance, GARLARIA_GlassesFree3D.GetDistanceOfFocus());
			Assert.Equal(distance, mainCamera.transform.Find("GARLARIA_Focus").localPosition.z, 4);
			Assert.Equal(yaw, Yaw(mainCamera.transform), 3);
			Assert.Equal(-yaw, Yaw(right), 3);
		}
	}

	[Fact]
	public void QualityChoosesTheMixingAndTheTextureSize()
	{
		GameObject mainCamera = MainCamera();
		Camera left = mainCamera.GetComponent<Camera>();
		Camera right = RightCamera(mainCamera);
		Material material = Image3D(mainCamera).material;
		// At 0.875 only the right eye draws to a texture, 0.875 of 1920x1080, which is 1680x945.
		// The image uses the first shader with that texture as _MainTex1, and _Value holds the
		// screen width.
		GARLARIA_GlassesFree3D.SetQuality(0.875f);
		StandInPlayer.Frame();
		Assert.Null(left.targetTexture);
		Assert.Equal((1680, 945), (right.targetTexture.width, right.targetTexture.height));
		Assert.Equal("Unlit/GARLARIA_TextureMixed0", material.shader.name);
		Assert.Same(right.targetTexture, material.GetTexture("_MainTex1"));
		Assert.Equal(1920, material.GetInt("_Value"));

		// At 0.5 both eyes draw to 960x540 textures, the second shader is chosen, and the textures
		// go to _MainTex1 and _MainTex2.
		GARLARIA_GlassesFree3D.SetQuality(0.5f);
		StandInPlayer.Frame();
		Assert.Equal((960, 540, 960, 540), (left.targetTexture.width, left.targetTexture.height, right.targetTexture.width, right.targetTexture.height));
		Assert.Equal("Unlit/GARLARIA_TextureMixed1", material.shader.name);
		Assert.Same(left.targetTexture, material.GetTexture("_MainTex1"));
		Assert.Same(right.targetTexture, material.GetTexture("_MainTex2"));

		// Screen is static and shared by all tests, so finally puts 1920x1080 back; the next frame
		// resizes the textures to half of 1280x720.
		Screen.SetResolution(1280, 720, true);
		try
		{
			StandInPlayer.Frame();
			Assert.Equal((640, 360, 640, 360), (left.targetTexture.width, left.targetTexture.height, right.targetTexture.width, right.targetTexture.height));
			Assert.Same(left.targetTexture, material.GetTexture("_MainTex1"));
			Assert.Equal(1280, material.GetInt("_Value"));
		}
		finally
		{
			Screen.SetResolution(1920, 1080, true);
		}

		GARLARIA_GlassesFree3D.SetQuality(1.5f);
		Assert.Equal(1f, GARLARIA_GlassesFree3D.GetQuality());
		GARLARIA_GlassesFree3D.SetQuality(0.01f);
		Assert.Equal(0.1f, GARLARIA_GlassesFree3D.GetQuality());
	}

	[Fact]
	public void SettingsAreSavedAndLoadedAtTheNextStart()
	{
		MainCamera();
		GARLARIA_GlassesFree3D.Close3DMode();
		GARLARIA_GlassesFree3D.SetDistanceOfEyes(0.06f);
		GARLARIA_GlassesFree3D.SetDistanceOfFocus(20f);
		GARLARIA_GlassesFree3D.SetQuality(0.5f);
		StandInPlayer.Frame();
		Assert.Equal(GARLARIA_PlayerPrefsValue.Mode2D, PlayerPrefs.GetInt(GARLARIA_PlayerPrefsKeys.Mode3D));
		Assert.Equal((0.06f, 20f, 0.5f), (PlayerPrefs.GetFloat(GARLARIA_PlayerPrefsKeys.DistanceOfEyes), PlayerPrefs.GetFloat(GARLARIA_PlayerPrefsKeys.DistanceOfFocus), PlayerPrefs.GetFloat(GARLARIA_PlayerPrefsKeys.Quality)));

		// Quit, then a fresh component with no camera and no AddCamera, stands for the next start:
		// its settings are loaded from PlayerPrefs at once.
		StandInPlayer.Quit();
		new GameObject("Main Camera").AddComponent<GARLARIA_GlassesFree3D>();
		Assert.False(GARLARIA_GlassesFree3D.Is3DMode());
		Assert.Equal((0.06f, 20f, 0.5f), (GARLARIA_GlassesFree3D.GetDistanceOfEyes(), GARLARIA_GlassesFree3D.GetDistanceOfFocus(), GARLARIA_GlassesFree3D.GetQuality()));

		StandInPlayer.Quit();
		PlayerPrefs.DeleteAll();
		// With only the mode (stored as 2) and quality set, the mode reads as 3D and the two
		// distances fall back to their defaults.
		PlayerPrefs.SetInt(GARLARIA_PlayerPrefsKeys.Mode3D, 2);
		PlayerPrefs.SetFloat(GARLARIA_PlayerPrefsKeys.Quality, 0.4f);
		new GameObject("Main Camera").AddComponent<GARLARIA_GlassesFree3D>();
		Assert.True(GARLARIA_GlassesFree3D.Is3DMode());
		Assert.Equal((GARLARIA_DefaultValue.DefaultDistanceOfEyes, GARLARIA_DefaultValue.DefaultDistanceOfFocus, 0.4f), (GARLARIA_GlassesFree3D.GetDistanceOfEyes(), GARLARIA_GlassesFree3D.GetDistanceOfFocus(), GARLARIA_GlassesFree3D.GetQuality()));
	}

	[Fact]
	public void QuitReleasesTheEyeTexturesAndEndsTheStaticApi()
	{
		GameObject mainCamera = MainCamera();
		GARLARIA_GlassesFree3D.SetQuality(0.5f);
		StandInPlayer.Frame();
		RenderTexture leftTexture = mainCamera.GetComponent<Camera>().targetTexture;
		RenderTexture rightTexture = RightCamera(mainCamera).targetTexture;
		// After Quit, both eye textures report IsCreated false and the static getters give false
		// and zeros.
		StandInPlayer.Quit();
		Assert.False(leftTexture.IsCreated());
		Assert.False(rightTexture.IsCreated());
		Assert.False(GARLARIA_GlassesFree3D.Is3DMode());
		Assert.Equal((0f, 0f, 0f), (GARLARIA_GlassesFree3D.GetDistanceOfEyes(), GARLARIA_GlassesFree3D.GetDistanceOfFocus(), GARLARIA_GlassesFree3D.GetQuality()));
	}
}
