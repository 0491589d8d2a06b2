/*
 * Shows one randomly chosen line in a Text each time the object is enabled. The lines always come
 * from the built-in _data array, because Awake points quotes at it before the first OnEnable draws
 * from quotes. A few entries carry a "[Tip]" prefix and the rest are sayings, and they all go into
 * the same pool with equal weight. Nothing is stored between activations, so the same line can
 * come up twice in a row.
 */
using UnityEngine;
using UnityEngine.UI;
public class Quotes : MonoBehaviour {

    /// <summary>
    /// Receives the chosen line with a double quote added at each end, so tips also appear inside
    /// quotation marks.
    /// </summary>
    public Text quote;
	/// <summary>
	/// Public, so it shows in the Inspector, but OnEnable reads whatever this field holds at that
	/// moment, which after Awake is _data.
	/// </summary>
	public string[] quotes;
	/// <summary>
	/// Built-in quote pool. Awake assigns it over the Inspector array.
	/// </summary>
	readonly string[] _data = {
		"[Tip] If you die, all coins will be lost.", 
		"[Tip] Is this level too hard ? tweet it to us @examplegamestudio", 
		"[Tip] Sometimes, you get rewards for trying too hard on a level. Hey, we know that :)",
		"[Tip] You will be rewarded hearts every new level if it's perfect.",
		"[Tip] Level 10 of world one, is the passage of two worlds.",
		"Do something because you enjoy the process, not the result.",
		"Be ruthless about getting away from sources of misery.",
		"We're glad to hear from you. Even about how our next world should be..",
		"Thank you, for playing this puzzle.",
		"Play responsibly.",
		"This isn't your typical puzzle.",
		"Don't die in a bottle, if you must, then die exploring the sea.",
		"It is better to conquer yourself than to win a thousand battles.",
		"You only lose what you cling to.",
		"The past is already gone, the future is not yet here. There’s only one moment for you to live.",
		"The trouble is, you think you have time.",
		"Your work is to discover your work and then with all your heart to give yourself to it.",
		"The tongue like a sharp knife… Kills without drawing blood.",
		"To abstain from lying is essentially wholesome.",
		"Avoid evil deeds as a man who loves life avoids poison.",
		"Holding onto anger is like drinking poison and expecting the other person to die.",
		"What you think, you become. What you feel, you attract. What you imagine, you create.",
		"There are only two mistakes one can make along the road to truth; not going all the way, and not starting.",
		"No one saves us but ourselves. No one can and no one may. We ourselves must walk the path.",
		"Peace comes from within. Do not seek it without.",
		"Those who are free of resentful thoughts surely find peace.",
		"To conquer oneself is a greater task than conquering others.",
		"The root of suffering is attachment.",
		"Purity or impurity depends on oneself. No one can purify another.",
		"If you light a lamp for somebody, it will also brighten your path.",
		"Those who have failed to work toward the truth have missed the purpose of living.",
		"To understand everything is to forgive everything.",
		"Wear your ego like a loose fitting garment.",
		"To keep the body in good health is a duty…otherwise we shall not be able to keep our mind strong and clear",
		"Even death is not to be feared by one who has lived wisely",
		"In the end these things matter most: How well did you love? How fully did you live? How deeply did you let go?",
		"It is better to travel well than to arrive.",
		"Pain is certain, suffering is optional.",
		"Remembering a wrong is like carrying a burden on the mind.",
		"Every morning we are born again. What we do today is what matters most.",
		"Nothing ever exists entirely alone; everything is in relation to everything else.",
		"Nothing is permanent.",
		"A jug fills drop by drop.",
		"Holding on to anger is like grasping a hot coal with the intent of throwing it at someone else; you are the one who gets burned.",
		"One moment can change a day, one day can change a life and one life can change the world.",
		"There isn’t enough darkness in all the world to snuff out the light of one little candle.",
		"Imagine that every person in the world is enlightened but you. They are all your teachers, each doing just the right things to help you.",
		"If you are facing in the right direction, all you need to do is keep on walking.",
		"Whatever words we utter should be chosen with care for people will hear them and be influenced by them for good or ill.",
		"An idea that is developed and put into action is more important than an idea that exists only as an idea.",
		"If anything is worth doing, do it with all your heart.",
		"Happiness will never come to those who fail to appreciate what they already have.",
		"There is no path to happiness. Happiness is the path.",
		"It is ridiculous to think that somebody else can make you happy or unhappy.",
		"Happiness does not depend on what you have or who you are. It solely relies on what you think.",
		"A disciplined mind brings happiness.",
		"Happiness is not having a lot. Happiness is giving a lot.",
		"Happiness never decreases by being shared.",
		"He who loves 50 people has 50 woes; he who loves no one has no woes.",
		"Hatred does not cease through hatred at any time. Hatred ceases through love. This is an unalterable law.",
		"True love is born from understanding.",
		"If you truly loved yourself, you could never hurt another.",
		"The way is not in the sky. The way is in the heart. "
	};
	

    /// <summary>
    /// Replaces whatever was set in the Inspector with _data, so editing quotes in the scene has no
    /// effect. Awake runs before the first OnEnable.
    /// </summary>
    void Awake()
	{
		// This assigns the array reference, not a copy. quotes and _data then name one array, so
		// writing quotes[i] elsewhere would also change _data's entries; readonly only fixes which
		// array _data refers to.
		quotes = _data;
    }
    /// <summary>
    /// Each activation picks one of _data.
    /// </summary>
    void OnEnable()
	{
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to Length -
        // 1. With the 63 entries of _data, each line has a 1 in 63 chance. An empty array would
        // give index 0 and throw, but _data is not empty.
        quote.text = "\""+quotes[Random.Range(0,quotes.Length)]+"\"";
	}
}
