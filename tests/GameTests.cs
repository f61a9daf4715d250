using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BusTests
{
    [Fact]
    public void StartLoadsTheSavedStatsAndShowsTheMainMenu()
    {
        Scene s = Play.Start(25, 300);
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
        s.Run("wait 3");
        Assert.Equal(120, s.player.Sure);
        s.Run("Ayarlar KontrollerClick");
        Assert.True(s.images["KontrollerClick"].active);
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
        s.Frame();
        Assert.Equal("İhlal", s.Message());
        s.Run("UIClickImage Kontak");
        Assert.Equal("İhlal", s.Message());
        s.Run("UIClickImage Kontak");
        s.Run("wait 1.8");
        Assert.Equal("İhlal", s.Message());
        s.Run("wait 0.3");
        Assert.Null(s.Message());
    }
}

public class DrivingTests
{
    [Fact]
    public void PedalsDriveAheadBrakeAndReverseOnlyWithIgnitionOnAndDoorClosed()
    {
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
        s.player.oyuncu.Yakit = 21;
        s.Run("touch Gaz");
        s.Until(() => s.player.oyuncu.Yakit == 20, 1.2f);
        s.Run("wait 0.9");
        Assert.Equal(20, s.player.oyuncu.Yakit);
        Assert.Equal("FUEL", s.Message());
        s.player.oyuncu.Yakit = 1;
        s.Until(() => s.player.oyuncu.Yakit == 40, 1.2f);
        Assert.Equal("0004", s.player.Para.text);
    }

    [Fact]
    public void GasStationRefuelsOnlyWithTheIgnitionOff()
    {
        Scene s = Play.Start(10).Ignition();
        s.player.oyuncu.Yakit = 100;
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
        int paid = 10 - s.player.oyuncu.Para;
        Assert.InRange(paid, 2, 3);
        Assert.Equal(fuel + 10 * paid, s.player.oyuncu.Yakit);
    }

    [Fact]
    public void TiltSteersAndTheQualityTabSetsTheQualityLevel()
    {
        Scene s = Play.Start().Ignition();
        s.Run("Steermi Sensor");
        s.Run("tilt 1");
        s.Run("touch Gaz");
        s.Run("wait 2");
        Assert.True(s.bus.transform.forward.x > 0.1f);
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
        s.Run("touch Direksiyon 0.5");
        Assert.Equal(0.5f, s.car.steerInput);
        s.Run("wait 2");
        Assert.True(s.bus.transform.forward.x > 0.1f);
        s.Run("release Direksiyon");
        Assert.Equal(0, s.car.steerInput);
        s.Run("touch Direksiyon 0.5");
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

public class TrafficTests
{
    [Fact]
    public void AICarBrakesWhileItsSensorSeesTheBusAndDrivesOnAfter()
    {
        Scene s = Play.Start();
        // Early on the leg to its second waypoint, heading along x: the bus's long side stands across
        // its path just beyond the sensor's reach (boxes are axis-aligned). Its waypoints came in order.
        s.Until(() => Time.time > 15 && s.ai.currentPath == 2 && s.aiCar.transform.forward.x > 0.9f && s.aiCar.transform.position.x < 55, 90);
        s.bus.transform.position = s.aiCar.transform.position + s.aiCar.transform.forward * 11.5f;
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
