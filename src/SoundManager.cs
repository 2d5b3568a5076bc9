/// <summary>
/// The music and sound effects of each moment of the game.
/// </summary>
public class SoundManager
{
    private static SoundManager instance = new SoundManager();

    public static SoundManager GetInstance()
    {
        return instance;
    }

    private SoundManager()
    {
    }

    /// <summary>
    /// Calling this again while the title music plays leaves it running, because PlayBgm returns
    /// early when the loaded clip is the one already playing.
    /// </summary>
    public void PlayTitle()
    {
        Sound.GetInstance().PlayBgm("Title");
    }

    public void PlayMap()
    {
        Sound.GetInstance().PlayBgm("Map");
    }

    public void PlayStage()
    {
        Sound.GetInstance().PlayBgm("Stage");
    }

    /// <summary>
    /// Sound effects go through PlaySe, which skips a missing clip and lets effects overlap through
    /// PlayOneShot, so rapid presses each sound.
    /// </summary>
    public void PlayButtonPressed()
    {
        Sound.GetInstance().PlaySe("ButtonPressed");
    }

    public void PlayDrag()
    {
        Sound.GetInstance().PlaySe("Drag");
    }

    public void PlayPut()
    {
        Sound.GetInstance().PlaySe("Put");
    }

    public void PlayDead()
    {
        Sound.GetInstance().PlaySe("Dead");
    }

    public void PlayWin()
    {
        Sound.GetInstance().PlaySe("Win");
    }

    public void PlayGetItem()
    {
        Sound.GetInstance().PlaySe("GetItem");
    }
}
