/*
 * Drives a bus game end to end through the Play helpers. Each test starts a fresh scene with saved
 * stats, feeds scripted commands to Scene.Run, and checks menus, UI texts, fuel, money, mission
 * stops and the AI traffic car. Time passes only through "wait" commands, Frame, and Until, which
 * steps frames until a condition holds or fails the test at its limit. Most tests call Ignition
 * first, because the pedals do nothing without it and it waits out the START message. The engine
 * state is static, so the tests run one at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BusTests
{
    [Fact]
    public void StartLoadsTheSavedStatsAndShowsTheMainMenu()
    {
        Scene s = Play.Start(25, 300);
        // The saved 25 shows padded to four digits, the same D4 format MissionTests builds.
        Assert.Equal("0025", s.player.Para.text);
        Assert.Equal(400, s.player.Benzin.value);
        Assert.Equal(120, s.player.sureSlider.value);
        Assert.True(s.player.AnaMenu.active);
        Assert.False(s.player.AyarlarMenu.active);
        Assert.Equal("START", s.Message());
    }

    [Fact]
    public void SettingsStopTimeAndShowOneTabAtATime()
    {
        Scene s = Play.Start();
        s.Run("UIClick Ayarlar");
        Assert.True(s.player.AyarlarMenu.active);
        Assert.False(s.player.AnaMenu.active);
        // The open menu stops the clock: Sure stays at 120 through three seconds and drops to 119
        // only 1.1 s after Kapat.
        s.Run("wait 3");
        Assert.Equal(120, s.player.Sure);
        s.Run("Ayarlar KontrollerClick");
        Assert.True(s.images["KontrollerClick"].active);
        // Choosing one tab hides the other tab's image.
        s.Run("Ayarlar SesClick");
        Assert.True(s.images["SesClick"].active);
        Assert.False(s.images["KontrollerClick"].active);
        s.Run("Ayarlar Kapat");
        Assert.True(s.player.AnaMenu.active);
        Assert.False(s.player.AyarlarMenu.active);
        s.Run("wait 1.1");
        Assert.Equal(119, s.player.Sure);
    }

    [Fact]
    public void TrafficSignShowsAViolationThatKeepsOtherMessagesOutFor2Seconds()
    {
        Scene s = Play.Start().Ignition();
        s.bus.transform.position = new Vector3(0, 0, 120);
        // One frame at z = 120 is enough to raise the message.
        s.Frame();
        Assert.Equal("İhlal", s.Message());
        s.Run("UIClickImage Kontak");
        Assert.Equal("İhlal", s.Message());
        s.Run("UIClickImage Kontak");
        // Two ignition clicks during the message don't replace it. It is still up about 1.8 s
        // after appearing and gone after about 2.1 s.
        s.Run("wait 1.8");
        Assert.Equal("İhlal", s.Message());
        s.Run("wait 0.3");
        Assert.Null(s.Message());
    }

    [Fact]
    public void RunningOutOfTimeFinesAndCountsDownAgainFrom60()
    {
        Scene s = Play.Start(25, 300).Ignition();
        // Until allows 125 s for the 120 s countdown. With 25 saved, Para falls by 6 to 19, and
        // the Ex text reads 0200 against the 300 saved.
        s.Until(() => s.Message() == "TIME", 125);
        Assert.Equal(60, s.player.Sure);
        Assert.Equal("0019", s.player.Para.text);
        Assert.Equal("0200", s.player.Ex.text);
        s.Run("wait 1.1");
        Assert.Equal(59, s.player.Sure);
    }

    [Fact]
    public void SpeedTextShowsKilometresAnHour()
    {
        Scene s = Play.Start().Ignition();
        s.Run("touch Gaz");
        // The bus accelerates on Gaz until CarSpeed is exactly 36 within 5 s, and the text appends
        // KmH to that number.
        s.Until(() => s.main.CarSpeed == 36, 5);
        Assert.Equal("36KmH", s.player.Hiz.text);
    }
}

public class DrivingTests
{
    [Fact]
    public void PedalsDriveAheadBrakeAndReverseOnlyWithIgnitionOnAndDoorClosed()
    {
        // The ignition is off, so Gaz leaves the bus at z = 0.
        Scene s = Play.Start();
        s.Run("touch Gaz");
        s.Run("wait 1");
        Assert.Equal(0, s.bus.transform.position.z);
        s.Run("release Gaz");
        s.Ignition();
        s.Run("touch Gaz");
        s.Run("wait 1");
        s.Run("release Gaz");
        Assert.True(s.bus.transform.position.z > 1);
        s.Run("touch Fren");
        s.Run("wait 1");
        Assert.Equal(0, s.main.CarSpeed);
        s.Run("release Fren");
        float stopped = s.bus.transform.position.z;
        s.Run("touch Geri");
        s.Run("wait 1");
        s.Run("release Geri");
        Assert.True(s.bus.transform.position.z < stopped - 1);
        s.Run("touch Fren");
        s.Run("wait 1");
        s.Run("release Fren");
        // With the bus braked to a stop, this click opens the door. With the door open, Gaz no
        // longer moves the bus even though the ignition is on.
        s.Run("UIClickImage Kapı");
        stopped = s.bus.transform.position.z;
        s.Run("touch Gaz");
        s.Run("wait 1");
        Assert.Equal(stopped, s.bus.transform.position.z);
    }

    [Fact]
    public void DrivingCostsFuelAndRunningDryCostsMoney()
    {
        Scene s = Play.Start(5).Ignition();
        // Fuel drops from 21 to 20 within 1.2 s, and a further 0.9 s brings no second drop. FUEL
        // shows at 20.
        s.player.oyuncu.Yakit = 21;
        s.Run("touch Gaz");
        s.Until(() => s.player.oyuncu.Yakit == 20, 1.2f);
        s.Run("wait 0.9");
        Assert.Equal(20, s.player.oyuncu.Yakit);
        Assert.Equal("FUEL", s.Message());
        // At 1, the next drop refills the tank to 40 and takes one unit of money, so 5 becomes
        // 0004.
        s.player.oyuncu.Yakit = 1;
        s.Until(() => s.player.oyuncu.Yakit == 40, 1.2f);
        Assert.Equal("0004", s.player.Para.text);
    }

    [Fact]
    public void GasStationRefuelsOnlyWithTheIgnitionOff()
    {
        Scene s = Play.Start(10).Ignition();
        s.player.oyuncu.Yakit = 100;
        // The bus rolls a little from z = 31 and brakes. Stopping there with the ignition on
        // brings up the MsgBoxText checked below.
        s.bus.transform.position = new Vector3(0, 0, 31);
        s.Run("touch Gaz");
        s.Run("wait 0.5");
        s.Run("release Gaz");
        s.Run("touch Fren");
        s.Until(() => s.Message() != null, 2);
        Assert.Equal("Kontağı Kapatınız!", s.player.MsgBoxText.text);
        int fuel = s.player.oyuncu.Yakit;
        s.Run("UIClickImage Kontak");
        s.Run("wait 3");
        // Three seconds with the ignition off cost 2 or 3 of the 10 money, and each unit paid adds
        // 10 fuel. Paying 3 raises fuel by 30.
        int paid = 10 - s.player.oyuncu.Para;
        Assert.InRange(paid, 2, 3);
        Assert.Equal(fuel + 10 * paid, s.player.oyuncu.Yakit);
    }

    [Fact]
    public void TiltSteersAndTheQualityTabSetsTheQualityLevel()
    {
        Scene s = Play.Start().Ignition();
        // In Sensor mode, tilt 1 turns the heading toward +x.
        s.Run("Steermi Sensor");
        s.Run("tilt 1");
        s.Run("touch Gaz");
        s.Run("wait 2");
        Assert.True(s.bus.transform.forward.x > 0.1f);
        // Lowmi off picks quality level 0, and on picks the last, highest level.
        s.Run("Lowmi off");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        s.Run("Lowmi on");
        Assert.Equal(QualitySettings.names.Length - 1, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void SteeringWheelSteersByTheTouchOffsetUntilTheSensorIsChosen()
    {
        Scene s = Play.Start().Ignition();
        s.Run("Steermi Wheel");
        s.Run("touch Gaz");
        // The touch offset 0.5 becomes steerInput directly, and releasing the wheel resets it to
        // 0.
        s.Run("touch Direksiyon 0.5");
        Assert.Equal(0.5f, s.car.steerInput);
        s.Run("wait 2");
        Assert.True(s.bus.transform.forward.x > 0.1f);
        s.Run("release Direksiyon");
        Assert.Equal(0, s.car.steerInput);
        s.Run("touch Direksiyon 0.5");
        // With the wheel still held at 0.5, switching to Sensor lets tilt -1 take over and swing
        // the heading back toward -x.
        s.Run("Steermi Sensor");
        s.Run("tilt -1");
        float right = s.bus.transform.forward.x;
        s.Run("wait 1");
        Assert.True(s.bus.transform.forward.x < right - 0.1f);
    }

    [Fact]
    public void CameraButtonCyclesTheViewsAndTheCameraFollowsTheBus()
    {
        Scene s = Play.Start().Ignition();
        s.Run("touch Gaz");
        s.Run("wait 1");
        // Clicks 1, 2 and 3 select views[1], views[2] and views[0]. The camera copies the chosen
        // view's exact pose while the bus moves.
        for (int i = 1; i <= 3; i++)
        {
            s.Run("UIClick Kamera");
            Transform view = s.views[i % 3];
            Assert.Same(view, s.camFix.Pos);
            Assert.Equal(view.position, s.camera.transform.position);
            Assert.Equal(view.rotation, s.camera.transform.rotation);
        }
    }
}

public class MissionTests
{
    [Fact]
    public void StopsPayInTurnOnceTheDoorOpens()
    {
        Scene s = Play.Start().Ignition();
        // Only stops[1] is active at the start. The arrow must point at it in the horizontal
        // plane, with height dropped, to four decimals.
        Assert.Equal(new[] { s.stops[1] }, s.ActiveStops());
        Vector3 to = s.stops[1].transform.position - s.mission.Arrow.position;
        Vector3 forward = s.mission.Arrow.forward, expected = new Vector3(to.x, 0, to.z).normalized;
        Assert.Equal(expected.x, forward.x, 4);
        Assert.Equal(expected.z, forward.z, 4);

        s.bus.transform.position = s.stops[1].transform.position;
        s.Run("wait 0.1");
        Assert.Equal("Open The Door!", s.player.MsgBoxText.text);
        // Opening the door pays 2 Para and 20 Exp per boarder and saves both to PlayerPrefs at
        // once. Three boarders give 0006 and 0060. Sure resets to 120.
        s.Run("UIClickImage Kapı");
        int boarders = s.player.oyuncu.MevcutYolcu;
        Assert.Equal(string.Format("{0:D4}", 2 * boarders), s.player.Para.text);
        Assert.Equal(string.Format("{0:D4}", 20 * boarders), s.player.Ex.text);
        Assert.Equal(2 * boarders, PlayerPrefs.GetInt("Para"));
        Assert.Equal(20 * boarders, PlayerPrefs.GetInt("Exp"));
        Assert.Equal(120, s.player.Sure);
        Assert.Equal(new[] { s.stops[2] }, s.ActiveStops());

        // This click closes the door, so stops[2] needs a fresh opening. Completing it activates
        // stops[0], giving the order 1, 2, 0. At that stop the Exp gain is 10 times the Para gain.
        s.Run("UIClickImage Kapı");
        s.bus.transform.position = s.stops[2].transform.position;
        s.Run("wait 0.1");
        s.Run("UIClickImage Kapı");
        Assert.Equal(new[] { s.stops[0] }, s.ActiveStops());
        Assert.Equal(10 * (s.player.oyuncu.Para - 2 * boarders), s.player.oyuncu.Exp - 20 * boarders);
    }

    [Fact]
    public void CompletingAStopRepairsTheBusAfterACrash()
    {
        Scene s = Play.Start();
        // Without the ignition, placing the bus on the AI car damages it within one frame.
        s.bus.transform.position = s.aiCar.transform.position;
        s.Frame();
        Assert.True(s.car.damage > 0);
        // The door is opened before arrival, so reaching stops[1] completes it without a click.
        // Completing the stop sets damage back to 0.
        s.Run("UIClickImage Kapı");
        s.bus.transform.position = s.stops[1].transform.position;
        s.Run("wait 0.1");
        Assert.Equal(new[] { s.stops[2] }, s.ActiveStops());
        Assert.Equal(0, s.car.damage);
    }
}

public class TrafficTests
{
    [Fact]
    public void AICarReachesEveryWaypointInOrderAndLoops()
    {
        Scene s = Play.Start();
        List<int> reached = new List<int>();
        int target = s.ai.currentPath;
        // Each time currentPath changes, the car must lie horizontally within DistFromSteer (plus
        // 0.01) of the waypoint it left. The five changes must read 1, 2, 3, 4, 1, looping back to
        // 1.
        s.Until(() =>
        {
            if (s.ai.currentPath != target)
            {
                Vector3 d = s.ai.Paths[target].position - s.aiCar.transform.position;
                Assert.True(new Vector3(d.x, 0, d.z).magnitude <= s.ai.DistFromSteer + 0.01f, "left waypoint " + target + " unreached");
                reached.Add(target);
                target = s.ai.currentPath;
            }
            return reached.Count == 5;
        }, 120);
        Assert.Equal(new[] { 1, 2, 3, 4, 1 }, reached);
    }

    [Fact]
    public void AICarBrakesWhileItsSensorSeesTheBusAndDrivesOnAfter()
    {
        Scene s = Play.Start();
        // Early on the leg to its second waypoint, heading along x: the bus's long side stands across
        // its path just beyond the sensor's reach (boxes are axis-aligned). Its waypoints came in order.
        s.Until(() => Time.time > 15 && s.ai.currentPath == 2 && s.aiCar.transform.forward.x > 0.9f && s.aiCar.transform.position.x < 55, 90);
        s.bus.transform.position = s.aiCar.transform.position + s.aiCar.transform.forward * 11.5f;
        // The car must stop within 3 s and then hold motor 0 and brake 0.5 while the bus stays.
        // Moving the bus to the origin clears the brake, and the car passes 1 in speed within 2 s.
        s.Until(() => s.ai.Cars[0].rigidbody.velocity.magnitude == 0, 3);
        s.Run("wait 1");
        Assert.Equal(0, s.ai.Cars[0].motorInput);
        Assert.Equal(0.5f, s.ai.Cars[0].brakeInput);
        Assert.Equal(0, s.ai.Cars[0].rigidbody.velocity.magnitude);
        s.bus.transform.position = new Vector3(0, 0, 0);
        s.Run("wait 2");
        Assert.Equal(0, s.ai.Cars[0].brakeInput);
        Assert.True(s.ai.Cars[0].rigidbody.velocity.magnitude > 1);
    }
}
