/*
 * Chooses the scene's background and ground sprites from a serialized list. Start picks a random
 * entry, and SetBackGround can switch to any index later.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomBackground : MonoBehaviour
{
    public static RandomBackground Instance;

    [SerializeField]
    private SpriteRenderer backgroundRender;
    [SerializeField]
    private SpriteRenderer roundgroundRender;

    public List<BackgroundHolder> backgrounds;

    public int backgroundIndex;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        // The integer Random.Range excludes its maximum, so with 4 entries this yields 0 to 3; an
        // empty list gives 0, which SetBackGround rejects.
        backgroundIndex = Random.Range(0, backgrounds.Count);
        SetBackGround(backgroundIndex);
    }

    public void SetBackGround(int index)
    {
        if (index < 0 || index >= backgrounds.Count)
            throw new System.Exception("background index out range: " + index);
        backgroundIndex = index;
        backgroundRender.sprite = backgrounds[index].BackGround;
        roundgroundRender.sprite = backgrounds[index].RoundGround;
    }

    [System.Serializable]
    public class BackgroundHolder
    {
        public Sprite BackGround;
        public Sprite RoundGround;
    }
	
}
