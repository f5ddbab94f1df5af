/*
 * Runs one pallet: it slides into place, takes boxes into numbered slots, scores each one and
 * hands itself to the lifter when full. The number in the object's name sets capacity: above 8 one
 * slot, below 5 eight, otherwise twelve. throwBox advances BoxFillCount and points Update at the
 * newest box, which Update pulls toward its slot; filling the last slot calls lifter.liftPallet
 * with the lane. throwBoxToBin pulls a box toward slot 0 and destroys it after two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GooglePlayGames;

public class palletManager : MonoBehaviour
{
    public GameObject boxesPos;
    public Transform[] positions;
    public int BoxFillCount;
    public GameObject boxToThrow;
    public GameObject lifter;
    public bool throwBoxToPos;
    bool isAtPos;
    public Vector3 stayPos;
    public Text score;
    // Use this for initialization
    void Start()
    {
        // A pallet spawned off y 0 slides there in Update; one already at y 0 stays put.
        if (transform.localPosition.y != 0)
            isAtPos = false;
        else
            isAtPos = true;
        // Every pallet except Pallet9 is turned to 270° on x.
        if (gameObject.name != "Pallet9")
        {
            transform.eulerAngles = new Vector3(270, 0, 0);
        }
        stayPos = transform.localPosition;
        stayPos.y = 0;
        // Starts at -1 so the first box raises it to 0, the index of the first slot.
        BoxFillCount = -1;
        throwBoxToPos = false;

        boxesPos = transform.FindChild("BoxesPositions").gameObject;
        lifter = GameObject.FindGameObjectWithTag("lifter");
        // Pallet7 parses to 7, so it gets twelve slots found as children named 1 to 12 under
        // BoxesPositions.
        if (int.Parse(name.Replace("Pallet", string.Empty)) > 8)
        {
            positions = new Transform[1];
            for (int i = 0; i < 1; i++)
            {
                positions[i] = boxesPos.transform.FindChild((i + 1).ToString());
            }
        }
        else if (int.Parse(name.Replace("Pallet", string.Empty)) < 5)
        {
            positions = new Transform[8];
            for (int i = 0; i < 8; i++)
            {
                positions[i] = boxesPos.transform.FindChild((i + 1).ToString());
            }
        }
        else
        {
            positions = new Transform[12];
            for (int i = 0; i < 12; i++)
            {
                positions[i] = boxesPos.transform.FindChild((i + 1).ToString());
            }
        }
        score = GameObject.FindGameObjectWithTag("scoreLabel").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (throwBoxToPos)
        {
            if (boxToThrow != null)
            {
                // Only the newest box is pulled; Lerp with 15 × deltaTime closes most of the gap
                // within a few frames.
                boxToThrow.transform.position = Vector3.Lerp(boxToThrow.transform.position, positions[BoxFillCount].transform.position, Time.deltaTime * 15);
            }
        }

        if (gameObject.name != "Pallet9")
        {
            if (!isAtPos)
                transform.localPosition = Vector3.Slerp(transform.localPosition, stayPos, Time.deltaTime);
            // Within 0.01 the pallet counts as arrived and the slide stops.
            if (Vector3.Distance(transform.localPosition, stayPos) < 0.01f)
                isAtPos = true;
        }
    }

    public void throwBox(GameObject box, int lane)
    {

        BoxFillCount++;
        //score
        if (int.Parse(name.Replace("Pallet", string.Empty)) < 5)
        {
            // Pallets below 5 score 10 per box and 20 for the eighth: 7 × 10 + 20 = 90 per full
            // pallet.
            if (BoxFillCount == 7)
            {
                score.text = (int.Parse(score.text) + 20).ToString();
            }
            else
            {
                score.text = (int.Parse(score.text) + 10).ToString();
            }
        }

        if (int.Parse(name.Replace("Pallet", string.Empty)) >= 5)
        {
            // Other pallets score 5 per box and 20 for the twelfth: 11 × 5 + 20 = 75.
            if (BoxFillCount == 11)
            {
                score.text = (int.Parse(score.text) + 20).ToString();
            }
            else
            {
                score.text = (int.Parse(score.text) + 5).ToString();
            }
        }
        // Filling the last slot sends the pallet and lane to the lifter, which starts at once or
        // defers if busy.
        if (BoxFillCount == 7 && int.Parse(name.Replace("Pallet", string.Empty)) < 5)
        {
            lifter.GetComponent<lifter>().liftPallet(lane, gameObject);
        }
        else if (BoxFillCount == 11 && int.Parse(name.Replace("Pallet", string.Empty)) >= 5)
        {
            lifter.GetComponent<lifter>().liftPallet(lane, gameObject);
        }
        throwBoxToPos = true;
        boxToThrow = box;
        // Parenting keeps the box on the pallet when the lifter carries it away.
        boxToThrow.transform.parent = gameObject.transform;
        box.name = "boxPlaced";
    }

    public void throwBoxToBin(GameObject box, int lane)
    {
        // Slot 0 becomes the target, and the count returns to 0 after each bin throw.
        BoxFillCount = 0;
        throwBoxToPos = true;
        boxToThrow = box;
        boxToThrow.transform.parent = gameObject.transform;
        box.name = "boxPlaced";
        StartCoroutine(DestroyBox(box));
    }

    IEnumerator DestroyBox(GameObject box)
    {
        yield return new WaitForSeconds(2f);
        Destroy(box);
        // Stops the pull so Update no longer follows the destroyed box.
        throwBoxToPos = false;
    }

}
