namespace CalveNor.TalviDex.MathGame
{
    /// <summary>
    /// I tag del gioco: l'area di ogni giocatore e lo stato di un bottone di risposta
    /// </summary>
    public static class CONSTS
    {
        public const string GENERAL_TAG_FIRST_PLAYER = "FirstPlayer";
        public const string GENERAL_TAG_SECOND_PLAYER = "SecondPlayer";
        public const string ANSWER_CORRECT = "AnswerCorrect";
        public const string ANSWER_WRONG = "AnswerWrong";
        public const string ANSWER_DEFAULT_STATE = "AnswerDefault";
    }

    /// <summary>
    /// Il livello delle domande, dalla difficoltà scelta nel menu
    /// </summary>
    public enum MathLevel
    {
        easy,
        medium,
        hard
    }
}
