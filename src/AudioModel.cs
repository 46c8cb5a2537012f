
/// <summary>
/// Sound switches. AudioState follows the saved sound setting; MusicState gates the click sounds
/// and starts on.
/// </summary>
public class AudioModel
{
    private static AudioModel _instance;
    public static AudioModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AudioModel();
            }
            return _instance;
        }
    }

    private bool audioState;
    private bool musicState = true;
    public bool AudioState { get => audioState; set => audioState = value; }
    public bool MusicState { get => musicState; set => musicState = value; }
}
