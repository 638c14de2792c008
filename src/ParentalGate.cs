/*
 * Asks for the sum of two random numbers, then raises onParentAgree when the typed answer matches,
 * or onParentNotAgree on a wrong answer or a quit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ParentalGate : MonoBehaviour
{
    public event Action onParentAgree;
    public event Action onParentNotAgree;
    private int answer;

    void Start()
    {
        // The integer Range excludes its upper bound, so each number runs from 10 to 99 and the
        // sum from 20 to 198.
        int a = UnityEngine.Random.Range(10, 100);
        int b = UnityEngine.Random.Range(10, 100);
        answer = a + b;
        transform.Find("txt_question").GetComponent<Text>().text = a + " + " + b + " = ?";
    }

    public void ConfirmBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Compared as strings, so " 57" or "057" fails.
        if (transform.Find("InputField").GetComponent<InputField>().text == answer.ToString())
        {
            if (onParentAgree != null) onParentAgree();
        }
        else
        {
            QuitBtnClick(button);
        }
    }

    public void QuitBtnClick(Button button)
    {
        if (onParentNotAgree != null) onParentNotAgree();
    }
}
