using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	[Fact]
	public void MenuShowsLogoThenWindowAndItsButtonsLoadTheDemos()
	{
		Play.Load("Menu");
		Play.Do("frames 90");
		Assert.False(Play.Find("Logo").renderer.enabled);
		Play.Do("frames 20");
		Assert.True(Play.Find("Logo").renderer.enabled);
		Assert.Equal(512, Play.Gui("").rect.y, 0);
		Rect demo1 = Play.Gui("Demo 1 - Lorencia").rect;
		Play.Do("mouse " + (demo1.x + 5) + " " + (720 - demo1.y - 5), "click 0", "frames 20");
		Assert.Equal("Menu", Application.loadedLevelName);
		Play.Do("frames 40");
		Assert.Equal("Loading_Lorencia", Application.loadedLevelName);

		Play.Load("Menu");
		Play.Do("frames 110");
		Rect demo2 = Play.Gui("Demo 2 - All things").rect;
		Play.Do("mouse " + (demo2.x + 5) + " " + (720 - demo2.y - 5), "click 0");
		Assert.Equal("Loading_All_items", Application.loadedLevelName);
	}
}
