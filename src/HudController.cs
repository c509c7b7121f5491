/*
 * Draws the HUD from the player's and GameController's state: score and rocket count as digit
 * sprites, hp on a slider, ammo on a rotating pointer, and the pause and game over screens with
 * their music. Its Update methods run only when other objects call them; for example,
 * GameController sends UpdateScore after AddScore.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudController : MonoBehaviour
{
    public PlayerFlyer playerFlyer;
    public GameController gameController;
    public Slider hpSlider;
    public RectTransform ammoPointer;
    public GameObject pauseMenu;

    public Sprite[] numbers;
    public Image tens;
    public Image ones;
    public Image[] scoreImages;
    
    public Button unpauseButton;
    public Image title;
    public Image infoBox;

    public Sprite gameOverSprite;
    public Sprite creditsSprite;

    public AudioClip gameMusicClip;
    public AudioClip menuMusicClip;
    // Start is called before the first frame update
    void Start()
    {
        playerFlyer = GameObject.FindWithTag("Player").GetComponent<PlayerFlyer>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void UpdateScore()
    {
        Debug.Log("Updating Score");
        var score = gameController.GetScore();

        // Seven digit images fit at most 9999999, so any larger score shows as that value.
        if (score > 9999999)
        {
            score = 9999999;
        }
        // Image 0 holds the ones digit: score 1234 shows 4, 3, 2, 1 in images 0 to 3 and 0 in the
        // rest.
        scoreImages[0].sprite = numbers[(score / 1)%10];
        scoreImages[1].sprite = numbers[(score / 10)%10];
        scoreImages[2].sprite = numbers[(score / 100)%10];
        scoreImages[3].sprite = numbers[(score / 1000)%10];
        scoreImages[4].sprite = numbers[(score / 10000)%10];
        scoreImages[5].sprite = numbers[(score / 100000)%10];
        scoreImages[6].sprite = numbers[(score / 1000000)%10];
    }

    public void UpdateHp()
    {
        var perc = playerFlyer.GetHpPercent();
        hpSlider.value = perc;
    }

    public void UpdateAmmo()
    {
        var perc = playerFlyer.GetAmmoPercent(0);
        // A fraction of 1 leaves the pointer at 0 degrees, and each lost quarter turns it 45
        // degrees more, so 0.25 gives 135.
        var newZ = 180 * (1 - perc);
        ammoPointer.rotation = Quaternion.Euler(
            0,
            0,
            newZ
        );
    }

    public void UpdateRockets()
    {
        var rockets = playerFlyer.GetAmmo(1);
        // Rockets show as two digits, e.g. 37 uses sprites 3 and 7.
        tens.sprite = numbers[rockets / 10];
        ones.sprite = numbers[rockets % 10];
    }

    public void ShowPauseMenu()
    {
        pauseMenu.SetActive(true);
        // Menu and game music share the main camera's AudioSource. The player's own source is
        // stopped while paused and played again on resume.
        var musicPlayer = GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<AudioSource>();
        musicPlayer.Stop();
        musicPlayer.clip = menuMusicClip;
        musicPlayer.Play();
        playerFlyer.GetComponent<AudioSource>().Stop();
    }
    
    public void HidePauseMenu()
    {
        pauseMenu.SetActive(false);
        var musicPlayer = GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<AudioSource>();
        musicPlayer.Stop();
        musicPlayer.clip = gameMusicClip;
        musicPlayer.Play();
        playerFlyer.GetComponent<AudioSource>().Play();
    }

    public void GameOver()
    {
        unpauseButton.enabled = false;
        title.sprite = gameOverSprite;
        infoBox.sprite = creditsSprite;
    }
}
