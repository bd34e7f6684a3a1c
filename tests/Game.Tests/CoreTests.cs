/*
 * Exercises four core services by calling them directly and stepping frames with Host.Step. The
 * services are the deferred event queue, the language table read from a binary stream, grid layout
 * when a component starts, and singleton lookup. Each test uses its own "CoreTests." keys or
 * freshly built objects, so its registrations are kept apart from the game's.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CoreTests : Frames
{
    [Fact]
    public void EventsRunOnTheNextUpdateInOrder()
    {
        List<string> seen = new List<string>();
        // The A handler queues B while the update is running. The expected order A1, B3, B2 shows
        // that an event queued during handling still runs in the same Update call, after the
        // events that were already waiting.
        EventSystem.AddEvent("CoreTests.A", e => { seen.Add("A" + e.data); EventSystem.DispatchEvent("CoreTests.B", 2); });
        EventSystem.AddEvent("CoreTests.B", e => seen.Add("B" + e.data));

        EventSystem.DispatchEvent("CoreTests.A", 1);
        EventSystem.DispatchEvent("CoreTests.B", 3);
        // Dispatching only queues the event: no handler runs until EventSystem.Update.
        Assert.Empty(seen);

        EventSystem.Update();
        Assert.Equal(new[] { "A1", "B3", "B2" }, seen);
    }

    [Fact]
    public void TextLookupReadsTheTableAndFollowsTheLanguage()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The table is a row count of 1, followed by one row: the key, then one string per
        // language column.
        writer.Write(1);
        foreach (string column in new[] { "CoreTests.hello", "你好", "你好.tr", "hello", "hola", "olá", "olá.br", "hallo" }) writer.Write(column);
        stream.Position = 0;
        LanguageCFG.Instance.Read(new BinaryReader(stream));

        // After Init the default language reads the first text column. Setting German reads the
        // last column, "hallo".
        LanguageManager.Init();
        Assert.Equal("你好", LanguageManager.GetText("CoreTests.hello"));
        LanguageManager.language = Language.German;
        Assert.Equal("hallo", LanguageManager.GetText("CoreTests.hello"));
        // A key that is not in the table comes back unchanged as its own text.
        Assert.Equal("CoreTests.missing", LanguageManager.GetText("CoreTests.missing"));
    }

    [Fact]
    public void GridPlacesItsActiveChildrenWhenItStarts()
    {
        GameObject root = new GameObject("grid");
        for (int i = 0; i < 4; i++) new GameObject("item" + i).transform.SetParent(root.transform);
        // Child 1 is inactive, so the grid skips it. With lineCount 2 and centring off, child 0
        // goes to (0,0) and child 2 goes below it to (0,-1). Child 3 then starts the next column
        // at (1,0).
        root.transform.GetChild(1).gameObject.SetActive(false);
        Grid grid = root.AddComponent<Grid>();
        grid.lineCount = 2;
        grid.center = false;

        // One step runs the frame in which the Grid starts and lays out its children.
        Host.Step();

        Assert.Equal(new Vector3(0, 0, 0), root.transform.GetChild(0).localPosition);
        Assert.Equal(new Vector3(0, -1, 0), root.transform.GetChild(2).localPosition);
        Assert.Equal(new Vector3(1, 0, 0), root.transform.GetChild(3).localPosition);
    }

    [Fact]
    public void SingletonFindsAHiddenInstanceAndKeepsIt()
    {
        GameObject placed = new GameObject("story");
        StoryManager story = placed.AddComponent<StoryManager>();
        // The object is deactivated before Instance is first read, so the lookup has to find
        // inactive instances.
        placed.SetActive(false);

        Assert.Same(story, StoryManager.Instance);
        Assert.Same(story, Singleton<StoryManager>.Instance);

        // After the destroy and one step, Instance returns a new live object instead of the
        // destroyed one.
        Object.Destroy(placed);
        Host.Step();
        StoryManager created = StoryManager.Instance;
        Assert.NotSame(story, created);
        Assert.True(created != null);
    }
}
