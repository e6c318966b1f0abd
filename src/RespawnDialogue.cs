/*
 * Holds death-related dialogue lists and word arrays, and builds a random taunt by filling a fixed
 * sentence with one entry from each of four arrays. Start resets GameControl's last recorded death
 * to none.
 */
using System.Collections.Generic;
using UnityEngine;

public class RespawnDialogue : MonoBehaviour
{
	/// <summary>
	/// The per-cause lists start empty and are filled only by SetupDialogueLists; each call to it
	/// appends another copy of every line.
	/// </summary>
	List<string> deathLines = new List<string>();
	List<string> enemyDeathLines = new List<string>();
	List<string> pitDeathLines = new List<string>();
	List<string> deathBlockDeathLines = new List<string>();
	
	string[] adjective = new string[] {"rotten", "shitty", "horrible", "putrid", "stinking",  "pus-soaked", "congealed", "dirty", "bloody", "slimy", "fishy", "diseased", "infected", "smelly", "fat", "ugly", "poopy"};
	
	string[] anAnimal = new string[] {"a buffalo", "a skunk", "a badger", "a hippo", "a fish", "a whale", "a warthog", "a beaver", "a penguin", "a hobo", "a ninja", "a sumo wrestler", "a martian", "a dragon", "my own clone", "a rhino", "a giraffe", "a monkey", "shitpickle", "a potato", "a rabbit", "the kraken", "a vampire", "a pixie", "a firefly", "a plumber", "a hedgehog", "a bandicoot", "a squid", "a stingray", "a chicken", "a zombie", "a corpse"};
	
	string[] inABodyPart = new string[] {"in my ear", "on my dick", "on my face", "in my mouth", "up my nose", "in my eyes", "up my butt", "on my balls", "on my ass", "up my ass", "all over me", "in my anus", "in my ears"};
	
	string[] doAThing = new string[] {"take a shit", "take a piss", "spooge", "dump ass", "drool", "puke", "squirt piss", "fart", "spit", "vomit", "jizz", "take a dump", "poop", "bleed"};
	
	void Start ()
	{
		GameControl.lastDeath = GameControl.Death.none;
	}
	
	void SetupDialogueLists ()
	{
		deathLines.Add("God damnit, that hurt!");
		
		enemyDeathLines.Add("Ouch! Motherfucker!!");
		
		pitDeathLines.Add("Hey, asshole! Stop falling in bottomless pits! It hurts!");
		
		deathBlockDeathLines.Add("MOTHER. FUCKING. DEATH. BLOCKS!!");
	}
	
	/// <summary>
	/// Every call draws each slot independently, in the order animal, action, body part, then
	/// adjective.
	/// </summary>
	public string RandomInsult ()
	{
		return "I'd rather have "+Rnd(anAnimal)+" "+Rnd(doAThing)+" "+Rnd(inABodyPart)+" than be stuck here in this "+Rnd(adjective)+" game any longer!";
	}
	
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so any index from 0 to Length - 1 can
	/// come up; an empty array would throw.
	/// </summary>
	string Rnd (string[] strings)
	{
		return strings[Random.Range(0,strings.Length)];
	}
}
