/*
 * Sets up the arena look at Start: the ring turns red and gets a random texture, and a random
 * skybox is chosen. After that, the ring colour cycles blue, green, then red, with each linear
 * tween lasting colorChangeTime.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class MapManager : MonoBehaviour {

    public Texture[] RingTexture;
    public Renderer ring;
    public Material[] skyBoxs;
    [HideInInspector]
    public Color initColor;
    public float colorChangeTime;

    void Start () {
        initColor = Color.red;
        ring.material.color = initColor;
        RandomSkyBox();
        RandomRingTexture();
        // The repeat period is three tweens long, so each cycle starts as the last one ends. With
        // colorChangeTime 2, a cycle runs every 6 seconds, and the first starts at once.
        InvokeRepeating("ChangeRingColor", 0, colorChangeTime*3);
    }

    void ChangeRingColor() {
        ring.material.DOColor(Color.blue, colorChangeTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            ring.material.DOColor(Color.green, colorChangeTime).SetEase(Ease.Linear).OnComplete(() =>
            {
                ring.material.DOColor(Color.red, colorChangeTime).SetEase(Ease.Linear);
            });
        });
    }

    void RandomRingTexture() {
        // The integer Random.Range excludes its upper bound, so any array index is valid. An empty
        // array throws.
        ring.material.mainTexture = RingTexture[UnityEngine.Random.Range(0, RingTexture.Length)];
    }

    void RandomSkyBox() {
        int num = UnityEngine.Random.Range(0, skyBoxs.Length);
        RenderSettings.skybox = skyBoxs[num];
    }
}
