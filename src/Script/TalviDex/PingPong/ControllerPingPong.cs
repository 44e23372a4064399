using UnityEngine;

namespace CalveNor.TalviDex.PingPong{
    public class ControllerPingPong : ControllerLivello{

        public Racchetta racchettaBlu;
        public Racchetta racchettaRossa;
        public Transform vincoloDX;
        public Transform vincoloSX;

        public new void Start() {
            base.Start();
        }
    }
}
