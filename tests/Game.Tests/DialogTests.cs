using System.Linq;
using UnityEngine;
using Xunit;

public class DialogTests
{
    [Fact]
    public void Debug1()
    {
        using (var host = new GameHost())
        {
            LoginTests.Login();
            Player.Run(1f);
            Device.Tap("_shopButton");
            Player.Run(1f);
            var item = GameObject.Find("TkChooseLevel-0").GetComponent<tk2dUIItem>();
            System.Console.WriteLine("after shop: " + item.enabled);
            Device.Tap("ItemComponent10");
            Player.Run(1f);
            System.Console.WriteLine("after surebuy: " + item.enabled);
            Device.Tap("_buyButton");
            Player.Run(1f);
            System.Console.WriteLine("after buy: " + item.enabled);
            Device.Tap("_noButton");
            System.Console.WriteLine("right after no: " + item.enabled + " " + string.Join(",", Object.FindObjectsOfType<GameBasePanel>().Where(p => p.isOpen).Select(p => p.GetType().Name)));
            Player.Step();
            System.Console.WriteLine("1 frame after no: " + item.enabled);
            Player.Run(1f);
            System.Console.WriteLine("after no: " + item.enabled);
        }
    }
}
