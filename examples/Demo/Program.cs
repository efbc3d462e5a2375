// The host's part: a scene with a main camera that carries the plug-in, a few frames of the
// stand-in engine's player loop, then quit.
// Usage: dotnet run --project examples/Demo -- [distanceOfEyes] [distanceOfFocus] [quality] [2d|3d]
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

GameObject mainCamera = new GameObject("Main Camera");
// The Camera must be on the object before the plug-in's rig is built: the tests show that
// AddCamera on an object without one adds no children.
mainCamera.AddComponent<Camera>();
GARLARIA_GlassesFree3D glassesFree3D = mainCamera.AddComponent<GARLARIA_GlassesFree3D>();
// AddComponent has already run the component's Awake, if it has one, so this prints its starting
// settings, which the tests show are loaded from PlayerPrefs.
Console.WriteLine("Started with: " + Settings());

glassesFree3D.AddCamera();
// Each optional argument is parsed with the invariant culture, so 0.06 needs a dot whatever the
// locale. A malformed one throws FormatException before any frame runs.
if (args.Length > 0)
{
	GARLARIA_GlassesFree3D.SetDistanceOfEyes(float.Parse(args[0], CultureInfo.InvariantCulture));
}
if (args.Length > 1)
{
	GARLARIA_GlassesFree3D.SetDistanceOfFocus(float.Parse(args[1], CultureInfo.InvariantCulture));
}
if (args.Length > 2)
{
	GARLARIA_GlassesFree3D.SetQuality(float.Parse(args[2], CultureInfo.InvariantCulture));
}
if (args.Length > 3 && args[3] == "2d")
{
	GARLARIA_GlassesFree3D.Close3DMode();
}
else if (args.Length > 3 && args[3] == "3d")
{
	GARLARIA_GlassesFree3D.Open3DMode();
}
// The tests read positions and textures only after a Frame has run the behaviours' Update, so the
// demo runs frames before it prints.
for (int frame = 0; frame < 3; frame++)
{
	StandInPlayer.Frame();
}

Camera left = mainCamera.GetComponent<Camera>();
Camera right = mainCamera.transform.Find("GARLARIA_RightCamera").GetComponent<Camera>();
Transform focus = mainCamera.transform.Find("GARLARIA_Focus");
Image image = mainCamera.transform.Find("GARLARIA_UICamera(Clone)").Find("Canvas").Find("GARLARIA_3DImage").GetComponent<Image>();
Console.WriteLine("Now: " + Settings());
Console.WriteLine($"Left camera:  x {left.transform.position.x:F4}, yaw {Yaw(left.transform):F4}, draws to {Target(left)}");
Console.WriteLine($"Right camera: x {right.transform.position.x:F4}, yaw {Yaw(right.transform):F4}, draws to {Target(right)}, active {right.gameObject.activeSelf}");
Console.WriteLine($"Focus:        ({focus.position.x:F4}, {focus.position.y:F4}, {focus.position.z:F4})");
Console.WriteLine($"3D image:     shader {image.material.shader.name}, active {image.gameObject.activeSelf}");
StandInPlayer.Quit();

static string Settings()
{
	return $"3D mode {GARLARIA_GlassesFree3D.Is3DMode()}, eye distance {GARLARIA_GlassesFree3D.GetDistanceOfEyes()}, focus distance {GARLARIA_GlassesFree3D.GetDistanceOfFocus()}, quality {GARLARIA_GlassesFree3D.GetQuality()}";
}

// eulerAngles.y is in [0,360), so 350 becomes -10 and a turn to the left prints as negative.
static float Yaw(Transform transform)
{
	float yaw = transform.eulerAngles.y;
	return yaw > 180f ? yaw - 360f : yaw;
}

static string Target(Camera camera)
{
	return camera.targetTexture == null ? "screen" : $"{camera.targetTexture.width}x{camera.targetTexture.height}";
}
