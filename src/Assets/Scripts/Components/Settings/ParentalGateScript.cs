/*
 * Shows four distinct digits on buttons and asks the user to hold a chosen one; a touch in Update
 * stamps the press time, and buttonReleased opens the MenuManager's in-app purchase buttons only
 * if the released button shows that digit and was held over 2.5 seconds. setupParentalGate must
 * run first to pick and label the digits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ParentalGateScript : MonoBehaviour
{

    public GameObject button1;
    public GameObject button2;
    public GameObject button3;
    public GameObject button4;

    public GameObject instructionText;

    /// <summary>
    /// Also indexes the word array, so it stays within 0–9.
    /// </summary>
    private int numberToHoldDown;
    private float timePressed;

    //Step 1 of 3: GATE CHECK TO ADD IN-APP PURCHASES
    private string[] arrayOfNumbersToText = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


        //Loop through touches
        for (int i = 0; i < Input.touchCount; ++i)
        {
            // Zero means no press in progress; only the first touched frame records a time, and
            // buttonReleased resets it.
            if (timePressed == 0f)
            {
                timePressed = Time.time;
                print(Time.time);
            }



        }
    }

    // FixedUpdate is called every fixed framerate frame
    void FixedUpdate()
    {

    }

    public void setupParentalGate()
    {

        randomizeNewNumbers();
    }

    public void buttonReleased(GameObject button)
    {
        float timeReleased = Time.time;
        // int.Parse throws unless the label is a number; setup writes single digits there.
        int number = int.Parse(button.GetComponentInChildren<Text>().text);

        // E.g. pressed at 10.0 and released at 13.0 passes; released at 12.0 fails.
        if (timeReleased - 2.5f > timePressed && numberToHoldDown == number)
        {
            // scenemanager getGameCompletely
            GameObject.Find("MenuManager").GetComponent<MenuManagerScript>().showIAPButtons();
        }

        timePressed = 0f;

    }

    private void randomizeNewNumbers()
    {


        //create random numbers
        List<int> numbersInRandomOrder = new List<int>();

        // Random.Range with ints excludes 10, so values are 0–9; repeats are discarded and redrawn
        // until four distinct digits exist.
        while (numbersInRandomOrder.Count < 4)
        {
            int randomNumber = Random.Range(0, 10);
            bool numberAlreadyRandomizedBefore = false;
            int j = numbersInRandomOrder.Count;

            while (j > 0)
            {
                j--;
                if (numbersInRandomOrder[j] == randomNumber)
                {
                    numberAlreadyRandomizedBefore = true;
                }

            }
            if (numberAlreadyRandomizedBefore == false)
            {
                numbersInRandomOrder.Add(randomNumber);
            }

        }

        // The first drawn digit is the target; the shuffle below makes its button position random.
        numberToHoldDown = numbersInRandomOrder[0];
        //0 ==zero, 1 ==one....
        setupInstructionTextForNumber(numberToHoldDown);

        List<int> shuffledNumbers = Fisher_Yates_CardDeck_Shuffle(numbersInRandomOrder);

        button1.GetComponentInChildren<Text>().text = shuffledNumbers[0].ToString();
        button2.GetComponentInChildren<Text>().text = shuffledNumbers[1].ToString();
        button3.GetComponentInChildren<Text>().text = shuffledNumbers[2].ToString();
        button4.GetComponentInChildren<Text>().text = shuffledNumbers[3].ToString();


    }

    void setupInstructionTextForNumber(int number)
    {
        string numberString;
        numberString = arrayOfNumbersToText[number];

        instructionText.GetComponent<Text>().text = "Hold down the number " + numberString + " for three seconds";
    }

    public static List<int> Fisher_Yates_CardDeck_Shuffle(List<int> aList)
    {
        System.Random _random = new System.Random();

        int myGO;

        int n = aList.Count;
        // Each i swaps with a random index r in [i, n-1]; NextDouble is below 1, so r never
        // reaches n. The list is shuffled in place and the same instance returned.
        for (int i = 0; i < n; i++)
        {
            // NextDouble returns a random number between 0 and 1.
            // ... It is equivalent to Math.random() in Java.
            int r = i + (int)(_random.NextDouble() * (n - i));
            myGO = aList[r];
            aList[r] = aList[i];
            aList[i] = myGO;
        }
        return aList;
    }

}
