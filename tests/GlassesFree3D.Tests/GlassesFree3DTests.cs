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
		Assert.Equal((Vector2.zero, Vector2.one, Vector2.zero, Vector2.zero), (rect.anchorMin, rect.anchorMax, rect.offsetMin, rect.offsetMax));
		Assert.Equal("Unlit/GARLARIA_TextureMixed0", image.material.shader.name);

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
		GARLARIA_GlassesFree3D.SetQuality(0.5f);
		StandInPlayer.Frame();

		GARLARIA_GlassesFree3D.Close3DMode();
		StandInPlayer.Frame();
		Assert.False(GARLARIA_GlassesFree3D.Is3DMode());
		Assert.False(RightCamera(mainCamera).gameObject.activeSelf);
		Assert.False(Image3D(mainCamera).gameObject.activeSelf);
		Assert.Null(mainCamera.GetComponent<Camera>().targetTexture);
		Assert.Equal(0f, left.position.x, 4);
		Assert.Equal(0f, Yaw(left), 3);

		GARLARIA_GlassesFree3D.Open3DMode();
		StandInPlayer.Frame();
		Assert.Equal(-GARLARIA_DefaultValue.DefaultDistanceOfEyes, left.position.x, 4);
		Assert.True(Yaw(left) > 0.001f);
		Assert.True(RightCamera(mainCamera).gameObject.activeSelf);
		Assert.True(Image3D(mainCamera).gameObject.activeSelf);
	}
}
