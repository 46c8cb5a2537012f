/*
 * Start button that acts only while the game is in the main state. On the first held frame it
 * hides its image, disables itself so it cannot fire again, and starts the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class PressButton : Button {
    float timer = 0;
    void Update()
    {
        if (Contants.GAME_STATE != Game_State.Main)
        {
            return;
        }
        if (IsPressed())
        {
            timer += Time.deltaTime;
            // Time.deltaTime is never negative, so this holds on the first frame the button is
            // held.
            if (timer >= 0f)
            {
                transform.GetComponent<Image>().enabled = false;
                transform.GetComponent<PressButton>().enabled = false;
                timer = 0;
                MainUiControl.Instance.StartGame();
            }
        }
        else
        {
            timer = 0;
        }
    }

}
