/*
 * Plays the ending as numbered steps. Steps 0 and 1 type out text entries 290 and 291, one
 * character every 5/28 second, each on its own panel. Step 2 holds its panel for 5 seconds. Step 3
 * shows entry 292 in full and waits, and step 4 loads the Title scene. Update advances steps 0–2
 * by itself, and NextStep moves on from any step. SetStep hides every panel and text, then shows
 * only the current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndingManager : MonoBehaviour
{
    //0 1 2 3
    public GameObject[] panel_ending;
    public Text[] textEnding;

    int step;
    float fTime;
    float fGabTime;
    int tempTextLength;
    string tempText = string.Empty;
    

    void Start()
    {
        // 5/28 is about 0.179 seconds per character, so a 28-character text takes about 5 seconds.
        fGabTime = 5f / 28f;
        SetStep(0);
    }

    void Update()
    {
        switch (step)
        {
            case 0:
                if (fTime < fGabTime)
                {
                    fTime += Time.deltaTime;
                }
                else
                {
                    fTime = 0f;
                    // The visible text's length serves as the typing cursor, so the text must
                    // start empty, which SetStep ensures.
                    if (textEnding[0].text.Length < tempTextLength)
                    {
                        // Shows one more character, e.g. "Hel" becomes "Hell" for "Hello"; one
                        // extra tick passes after the last character before moving on.
                        textEnding[0].text = tempText.Substring(0, textEnding[0].text.Length + 1);
                    }
                    else
                    {
                        SetStep(1);
                    }
                }
                break;
            case 1:
                if (fTime < fGabTime)
                {
                    fTime += Time.deltaTime;
                }
                else
                {
                    fTime = 0f;
                    if (textEnding[1].text.Length < tempTextLength)
                    {
                        textEnding[1].text = tempText.Substring(0, textEnding[1].text.Length + 1);
                    }
                    else
                    {
                        SetStep(2);
                    }
                }
                break;
            case 2:
                // Step 2 holds for a fixed 5 seconds, then shows the final text.
                if (fTime < 5f)
                {
                    fTime += Time.deltaTime;
                }
                else
                {
                    SetStep(3);
                }
                break;
            // Step 3 waits for NextStep; step 4 never lasts, since the scene changes.
            case 3:
                break;
            case 4:
                break;
        }
    }

    void SetStep(int mStep)
    {
        step = mStep;
        // fTime is reset so each step's timing starts from zero.
        fTime = 0f;

        for (int i = 0; i < panel_ending.Length; i++)
        {
            panel_ending[i].SetActive(false);
        }
        for (int i = 0; i < textEnding.Length; i++)
        {
            textEnding[i].gameObject.SetActive(false);
        }

        switch (step)
        {
            case 0:
                panel_ending[step].SetActive(true);
                textEnding[0].gameObject.SetActive(true);
                textEnding[0].text = string.Empty;
                tempText = GlobalManager.instance.xmlManager.GetTextData(290);
                tempTextLength = tempText.Length;
                Debug.Log(tempTextLength);
                break;
            case 1:
                panel_ending[step].SetActive(true);
                textEnding[1].gameObject.SetActive(true);
                textEnding[1].text = string.Empty;
                tempText = GlobalManager.instance.xmlManager.GetTextData(291);
                tempTextLength = tempText.Length;
                break;
            case 2:
                panel_ending[step].SetActive(true);
                // Step 2 shows only its panel, leaving its text hidden.
                textEnding[2].gameObject.SetActive(false);
                textEnding[2].text = string.Empty;
                break;
            case 3:
                panel_ending[step].SetActive(true);
                textEnding[3].gameObject.SetActive(true);
                textEnding[3].text = string.Empty;
                tempText = GlobalManager.instance.xmlManager.GetTextData(292);
                tempTextLength = tempText.Length;
                // Step 3 shows its whole text at once rather than typing it.
                textEnding[3].text = tempText;
                break;
            case 4:
                
                GlobalManager.instance.ChangeScene("Title");
                break;
        }
    }

    public void NextStep()
    {
        // Calling this during typing skips ahead and leaves the current text cut off; panel_ending
        // needs an entry for each of steps 0–3.
        step = step + 1;
        SetStep(step);
    }
}
