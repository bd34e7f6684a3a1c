/*
 * Drives engine-facing game components frame by frame through Host.Step and Host.Wait. One test
 * toggles a guide wall as a tagged body enters and leaves a trigger. Another checks that camera
 * follow is suspended during a shake. The last reads an animation length from a prefab described
 * as JSON in a temp folder and loaded through AssetBundle.
 */
using System.IO;
using UnityEngine;

public class EngineTests : Frames
{
    [Fact]
    public void GuideFireWallOpensWhileAShieldIsInsideItsTrigger()
    {
        GameObject wall = new GameObject("wall");
        GameObject trigger = new GameObject("trigger");
        // Both circles keep Unity's default radius of 0.5, so they overlap only while the centres
        // are less than 1 apart.
        trigger.AddComponent<CircleCollider2D>().isTrigger = true;
        trigger.AddComponent<GuideFireTrigger>().wall = wall;
        GameObject shield = new GameObject("shield");
        // The trigger reacts to this body through its "Shield" tag. The kinematic Rigidbody2D lets
        // the contact register without physics pushing the shield.
        shield.tag = "Shield";
        shield.AddComponent<CircleCollider2D>();
        shield.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        shield.transform.position = new Vector3(3, 0, 0);

        // At x = 3 the gap is 3, which is more than 1, so there is no contact and the wall stays
        // up.
        Host.Step();
        Assert.True(wall.activeSelf);
        // At x = 0.8 the circles overlap (0.8 < 1), so the wall is hidden until the shield moves
        // back out.
        shield.transform.position = new Vector3(0.8f, 0, 0);
        Host.Step();
        Assert.False(wall.activeSelf);
        shield.transform.position = new Vector3(3, 0, 0);
        Host.Step();
        Assert.True(wall.activeSelf);
    }

    [Fact]
    public void CameraStopsFollowingWhileItShakes()
    {
        GameObject player = new GameObject("player");
        GameObject go = new GameObject("camera");
        CameraManager camera = go.AddComponent<CameraManager>();
        camera.mainCamera = go.AddComponent<Camera>();
        camera.Init(player.transform);

        // A 0.5 s shake. At 0.4 s the camera still has not moved toward the player at x = 5. By
        // 0.6 s following has resumed, and within another second the camera passes x = 4.
        camera.Shake(0.5f);
        player.transform.position = new Vector3(5, 0, 0);
        Host.Wait(0.4f);
        Assert.False(camera.canCameraMove);
        Assert.True(go.transform.position.x < 1f);
        Host.Wait(0.2f);
        Assert.True(camera.canCameraMove);
        Host.Wait(1f);
        Assert.True(go.transform.position.x > 4f);
    }

    [Fact]
    public void AnActorsAnimationLengthComesFromItsPrefab()
    {
        string folder = Path.Combine(Path.GetTempPath(), "engine-tests");
        Directory.CreateDirectory(folder);
        // The prefab is an AnimationManager root with a Body child. That child's Animator holds a
        // looping one-second Idle state and an Attack1 state of 0.8 s.
        File.WriteAllText(Path.Combine(folder, "Goblin.json"), @"{ ""components"": [ { ""type"": ""AnimationManager"" } ],
            ""children"": [ { ""name"": ""Body"", ""components"": [ { ""type"": ""Animator"", ""states"": [
                { ""name"": ""Idle"", ""length"": 1, ""loop"": true }, { ""name"": ""Attack1"", ""length"": 0.8 } ] } ] } ] }");
        GameObject prefab = AssetBundle.LoadFromFile(folder).LoadAsset<GameObject>("Goblin.prefab");
        AnimationManager goblin = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity).GetComponent<AnimationManager>();

        // Attack1 lasts 0.8 s. At speed 2 the current time is 0.8 / 2 = 0.4.
        goblin.Play(AnimationName.Attack1);
        goblin.SetSpeed(2f);
        Assert.Equal(0.4f, goblin.GetCurrTime(), 3);
        // A speed of zero is expected to give 0.5 rather than a division by zero.
        goblin.SetSpeed(0f);
        Assert.Equal(0.5f, goblin.GetCurrTime());
    }
}
