/*
 * Spawns scaled copies of particle prefabs next to the main monster, through a scene instance that
 * Start stores in Inst. Both CreateParticleSystem overloads instantiate a copy, parent it to the
 * monster's parent and pass it to ScaleParticle. They then zero its local rotation. ScaleParticle
 * scales the copy against the monster's current scale. CreateInteractParticle spawns at a fixed
 * 0.04 scale. Calls made before Start runs, or before MonsterObject.Instance.mainMonster exists,
 * have no instance or monster to work with.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleManager : MonoBehaviour {

    public static ParticleManager Inst;

    public ParticleSystem GroundBash, Boot1Flames, Boot2Flames, BootSparks, FlyingSpeed, Explosion, SkyLight, Hearts, IceCreamPieces, Tornado;
    public ParticleSystem PixieDust, PixieDustDrip;
    public ParticleSystem InteractNoPoof, InteractNoPoofLocal, InteractPoof;
    public ParticleSystem InteractSwoosh, RandomBam, ZitPuss, SleepDust;
    public ParticleSystem FoodCrumbs, Fart1, PukeFountain, MiniPukeFountain, TongueSpit, FartBoom, FartShoot;
    public ParticleSystem Lightning, Thunderbolt;
    public ParticleSystem BurpParticle, WorldDust, WorldDust2;
    public ParticleSystem Snow1, Snow2, Snow3;

    public ParticleSystem RandomExplosion1, RandomExplosion2;

    void Start()
    {
        Inst = this;
    }

    public ParticleSystem CreateParticleSystem(ParticleSystem particleType, float scaleSize)
    {
        ParticleSystem particle = (ParticleSystem)Instantiate(particleType);
        // Uses the monster's parent, not the monster, so the effect shares the monster's space
        // without following its own moves.
        particle.transform.parent = MonsterObject.Instance.mainMonster.transform.parent;
        particle = Inst.ScaleParticle(particle, scaleSize);
        particle.transform.localEulerAngles = Vector3.zero;
        return particle;
    }

    public ParticleSystem CreateParticleSystem(ParticleSystem particleType, float scaleSize, Vector3 position)
    {
        // Setting transform.parent afterwards keeps this world position, so the effect appears
        // exactly at position.
        ParticleSystem particle = (ParticleSystem)Instantiate(particleType, position, Quaternion.identity);
        particle.transform.parent = MonsterObject.Instance.mainMonster.transform.parent;
        particle = Inst.ScaleParticle(particle, scaleSize);
        particle.transform.localEulerAngles = Vector3.zero;
        return particle;
    }


    public ParticleSystem ScaleParticle(ParticleSystem particle, float scaleSize)
    {
        // This is computed before the next line overwrites the root scale, so it divides by the
        // prefab's own scale. For example, with monster x 2, scaleSize 0.04 and prefab x 1, the
        // result is 0.08.
        float scaleCorrector = ((MonsterObject.Instance.mainMonster.transform.localScale.x * scaleSize) / particle.transform.localScale.x);

        particle.transform.localScale = MonsterObject.Instance.mainMonster.transform.localScale;
        List<GameObject> subObjects = UsefulFunctions.GetAllGameObjectsInFamilyTree(particle.gameObject, true);
        foreach (GameObject go in subObjects)
        {
            ParticleSystem particleSystem = go.GetComponent<ParticleSystem>();
            if (particleSystem != null)
            {
                // Start size and speed are scaled together, so the particles cover a distance in
                // proportion to their size.
                particleSystem.startSize = particleSystem.startSize * scaleCorrector;
                particleSystem.startSpeed = particleSystem.startSpeed * scaleCorrector;
                go.transform.localScale *= scaleSize;
            }
        }
        return particle;
    }

    public void CreateInteractParticle(Vector3 startPos, ParticleSystem particleSystem)
    {
        if (particleSystem != null)
        {
            // RandomBam also gets an InteractNoPoof burst at the same spot, spawned before the
            // requested effect.
            if (particleSystem == Inst.RandomBam)
            {
                Inst.CreateParticleSystem(Inst.InteractNoPoof, 0.04f, startPos);
            }
            Inst.CreateParticleSystem(particleSystem, 0.04f, startPos);
        }
    }

}
