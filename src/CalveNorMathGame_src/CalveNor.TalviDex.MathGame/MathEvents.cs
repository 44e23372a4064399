using UnityEngine;

namespace CalveNor.TalviDex.MathGame
{
    /// <summary>
    /// Gli eventi del gioco: una risposta scelta senza tocco (dal bot) seleziona il suo bottone come un tocco
    /// </summary>
    public class MathEvents
    {
        public static readonly MathEvents current = new MathEvents();

        public void OnSelectAnswer(int correctAnswer, GameObject answerButton)
        {
            answerButton.GetComponent<ButtonAnswerHandler>().SelectAnwers();
        }
    }
}
