/*
 * Blinks the attached Image by flipping its color between clear and white every half second.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LoadLight : MonoBehaviour
{
    Image image;
    float _time;
    bool isLight = true;
    float _timeMax = 0.5f;
    private void Awake()
    {
        image = GetComponent<Image>();
    }

    private void Update()
    {
        _time += Time.deltaTime;
        if(_time > _timeMax)
        {
            // The timer resets to 0 instead of subtracting 0.5, so time past the threshold is
            // dropped and a slow frame does not shorten the next interval.
            _time = 0;
            if(isLight)
            {
                image.color = Color.clear;
                isLight = false;
            }
            else
            {
                image.color = Color.white;
                isLight = true;
            }
        }
    }
}
