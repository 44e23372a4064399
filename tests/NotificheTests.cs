/*
 * Checks that launching schedules the app's two local notifications, each with its title repeated
 * as its text. They fire at 19:00 and at midnight, both within the next day. The test then adds a
 * notification already delivered an hour ago and relaunches. After the relaunch the same titles
 * are scheduled again, and none of the earlier ids remain.
 */
using System;
using System.Linq;
using Host;
using Unity.Notifications.Android;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le notifiche locali: all'avvio l'app toglie quelle del telefono e programma le sue, alle 19 e ogni 5 ore dopo
    /// </summary>
    public class NotificheTests : Mondo
    {
        [Fact]
        public void LAvvioProgrammaLeNotificheAlle19EOgni5OreDopoEUnNuovoAvvioLeRifa()
        {
            Programma.Avvia();
            var adesso = DateTime.Now;
            var notifiche = AndroidNotificationCenter.Notifications.Values.ToArray();

            Assert.Equal(new[] { "Sfida un amico!", "Chi vince stasera? Gioca una partita!" }, notifiche.Select(n => n.Title));
            Assert.Equal(notifiche.Select(n => n.Title), notifiche.Select(n => n.Text));
            Assert.Equal(new[] { 19, 0 }, notifiche.Select(n => n.FireTime.Hour));
            Assert.All(notifiche, n => Assert.True(n.FireTime.Minute == 0 && n.FireTime > adesso && n.FireTime <= adesso.AddDays(1)));
            // Adding 24 before the modulo handles either order of the two times. For example,
            // 19:00 tomorrow with 00:00 today gives -19, and (-19 + 24) % 24 = 5.
            Assert.Equal(5, ((notifiche[1].FireTime - notifiche[0].FireTime).TotalHours + 24) % 24, 2);

            // Una notifica già consegnata resta sul telefono fino alla nuova apertura dell'app
            AndroidNotificationCenter.SendNotification(new AndroidNotification { Title = "consegnata", FireTime = adesso.AddHours(-1) }, "notifiche");
            var vecchie = AndroidNotificationCenter.Notifications.Keys.ToArray();
            Frames.Reset();
            Scene.Registra();
            Programma.Avvia();

            Assert.Equal(notifiche.Select(n => n.Title), AndroidNotificationCenter.Notifications.Values.Select(n => n.Title));
            // No earlier id survives, including the delivered one, so relaunching clears every
            // notification and schedules them afresh.
            Assert.Empty(AndroidNotificationCenter.Notifications.Keys.Intersect(vecchie));
        }
    }
}
