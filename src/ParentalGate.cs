/*
 * Implements a birth-year gate on a numeric keypad. Start wires every button under the "number"
 * child: digit buttons append to a shared buffer of at most four characters shown in txt_date, and
 * the check button turns that buffer into an age against the current year. An age from 16 to 100
 * fires onParentAgree; anything else clears the entry and plays the wrong-answer sound. The quit
 * button fires onParentNotAgree, and RefreshText resets the entry and reloads the localized labels
 * and font.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class ParentalGate : MonoBehaviour
{
    /// <summary>
    /// Holds the typed digits of the birth year. Each digit handler appends only while it holds
    /// three or fewer characters, so it never exceeds four.
    /// </summary>
    private StringBuilder date = new StringBuilder();

    /// <summary>
    /// Both callbacks are read at click time, so they can be assigned after Start; a null callback
    /// is skipped.
    /// </summary>
    public UnityAction onParentAgree;
    public UnityAction onParentNotAgree;
    // Use this for initialization
	void Start ()
    {
        // Every Find path is relative to this object, so the keypad children must keep these
        // names, or Start throws when GetComponent is called on a missing child.
        transform.Find("number/btn_1").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            // The length check comes before appending, so once four digits are entered, further
            // presses only play the click sound.
            if (date.Length <= 3)
            {
                date.Append("1");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
            
        });

        transform.Find("number/btn_2").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length <= 3)
            {
                date.Append("2");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }

        });

        transform.Find("number/btn_3").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length <= 3)
            {
                date.Append("3");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }

        });

        transform.Find("number/btn_4").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length <= 3)
            {
                date.Append("4");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }

        });

        transform.Find("number/btn_5").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length <= 3)
            {
                date.Append("5");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }

        });

        transform.Find("number/btn_6").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length <= 3)
            {
                date.Append("6");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_7").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length <= 3)
            {
                date.Append("7");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_8").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length <= 3)
            {
                date.Append("8");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }

        });

        transform.Find("number/btn_9").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length <= 3)
            {
                date.Append("9");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }

        });

        transform.Find("number/btn_0").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length <= 3)
            {
                date.Append("0");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }

        });

        transform.Find("number/btn_check").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();

            int year;
            // Empty input fails to parse and becomes 0, so the age equals the current year and is
            // rejected as over 100.
            if (!int.TryParse(date.ToString(), out year))
            {
                year = 0;
            }
            int currentYear = System.DateTime.Now.Year;

            // Both bounds are inclusive. A year exactly 16 before the current one passes and one
            // 15 before fails; a year later than the current one gives a negative age and also
            // fails.
            if (currentYear - year >= 16 && currentYear - year <= 100)
            {
                // On success the digits are left in place; RefreshText clears them.
                if (onParentAgree != null)
                {
                    onParentAgree.Invoke();
                }
     
            }
            else
            {
                // Failure clears the whole entry rather than only the last digit.
                date.Remove(0, date.Length);
                AudioPlayer.Instance.PlayWrongButtonSound();
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_delete").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            // Delete on an empty entry does nothing beyond the click sound.
            if (date.Length > 0)
            {
                date.Remove(date.Length - 1, 1);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });


        transform.Find("number/btn_quit").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (onParentNotAgree != null)
            {
                onParentNotAgree.Invoke();
            }
        });

    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// 刷新语言
    /// </summary>
    public void RefreshText()
    {
		// Clears any half-typed year first, then sets the three message texts and their font from
		// LanguageManager.
		date.Remove(0, date.Length);
        transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
        transform.Find("number/txt_msg1").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Are you a grown-up?");
        transform.Find("number/txt_msg2").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Please enter your year of birth.");
        transform.Find("number/txt_msg3").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Message");
        transform.Find("number/txt_msg1").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("number/txt_msg2").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("number/txt_msg3").GetComponent<Text>().font = LanguageManager.instance.GetFont();
    }
}
