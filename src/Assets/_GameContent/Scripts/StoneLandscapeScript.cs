/*
 * Stone landscape effects: emits a burst of stone particles at the current mining spot and plays
 * one of three mining clips picked at random.
 */
using System.Collections.Generic;
using UnityEngine;
public class StoneLandscapeScript : LandscapeMapObject
{
    public ParticleSystem StoneParticles;

    public AudioSource StoneMiningSound;

    public GameObject CurrentSpot;

    public List<GameObject> StoneSpots;

    public void PlayStoneParticles()
    {
        // Moves the particles 0.25 units above CurrentSpot and copies its rotation before emitting
        // 10 particles. CurrentSpot must already be set.
        StoneParticles.transform.position = CurrentSpot.transform.position + new Vector3(0, 0.25f, 0);
        StoneParticles.transform.rotation = CurrentSpot.transform.rotation;
        StoneParticles.Emit(10);
    }

    public void StopStoneParticles()
    {
        StoneParticles.Stop();
    }

    public void PlayRandomMiningSound()
    {
        // Returns early while a clip is playing, so mining clips never overlap, and also when
        // sound is disabled.
        if (StoneMiningSound.isPlaying)
            return;
        if(!SoundController.Instance.SoundEnabled)
            return;


        // Random.Range(0, 3) yields 0 to 2, so rng is 1 to 3 and exactly one clip is assigned.
        int rng = Random.Range(0, 3) + 1;
        if (rng == 1)
            StoneMiningSound.clip = SoundController.Instance.StoneMining_1;
        if (rng == 2)
            StoneMiningSound.clip = SoundController.Instance.StoneMining_2;
        if (rng == 3)
            StoneMiningSound.clip = SoundController.Instance.StoneMining_3;

        StoneMiningSound.Play();
    }
}
