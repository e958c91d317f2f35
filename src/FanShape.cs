/*
 * Lays out a list of UI images as a fanned hand. Start resets the placement counter, rotates every
 * item around z with Arrange, then derives the per-card twist from a 140-degree total.
 * FitCards(Image) uses that twist, so it must run after Start. Each call moves one image further
 * right, tilts it, reparents it under HandDeck and lowers it more the further it tilts from
 * upright.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FanShape : MonoBehaviour {

    // List to hold the fanned objects
    public List<Image> items;
    private float gapFromOneItemToTheNextOne;
    private int numberOfCards;
    private float twistPerCard;
    private float startTwist;
    private float totalTwist = 140;
    public Transform start;
    public Transform HandDeck;
    public float howManyAdded;

    // Use this for initialization
    void Start () {
        howManyAdded = 0;
        gapFromOneItemToTheNextOne = 30;
        Arrange();
        numberOfCards = items.Count;
        // With 4 items this is 35 degrees per card and a start twist of -70.
        twistPerCard = totalTwist / numberOfCards;
        startTwist = -1 * (totalTwist / 2);
    }

    public void FitCards()
    {
        // Hides and removes the first three images, then re-fans the rest, so at least three items
        // must be present.
        for (int i = 0; i < 3; i++)
        {
            items[0].gameObject.SetActive(false);
            items.RemoveAt(0);
        }
        Arrange();
    }

    public void FitCards(Image img)
    {
        if (items.Count == 0)
        {
            return;
        }
        img.transform.position = start.position;
                 img.transform.position += new Vector3(howManyAdded * gapFromOneItemToTheNextOne, 0, 0);
        // With 4 items, the first call twists -70, turns the image +70 and drops it 70 * 0.31 =
        // 21.7 units; howManyAdded is reset only in Start.
        float twistToApply = startTwist + (howManyAdded * twistPerCard);
        img.transform.Rotate(0f, 0f, twistToApply * -1);
        img.transform.SetParent(HandDeck);
        float dropPerTwistDegree = 0.31f;
        float valueToSet = Mathf.Abs(twistToApply);
        valueToSet *= dropPerTwistDegree;
        img.transform.Translate(0, -valueToSet, 0);
        howManyAdded++;
    }

    void Set()
    {
        // Arrange the cards
        for (int i = 0; i < items.Count; i++)
        {
            FitCards(items[i]);
        }
    }

    // Position the cards in the fan layout
    void Arrange()
    {
        if (items.Count > 0)
        {
            int valuetocompare = items.Count / 2;
            int totaldegree = 120;
            int degreebetweencards = totaldegree / items.Count;

            foreach (Image image in items)
            {
                int i = items.IndexOf(image);
                // Integer spread: with 5 items the middle index is 2 and the step is 24, giving
                // 48, 24, 0, -24, -48 degrees.
                int degreetoset = i != valuetocompare ? (valuetocompare - i) * degreebetweencards : 0;
                image.gameObject.transform.rotation = Quaternion.Euler(0, 0, degreetoset);
            }
        }

    }
}
