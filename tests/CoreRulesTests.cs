/*
 * Checks two value rules the rest of the game leans on. A FastItem keeps its equality after a
 * binary round trip through Core and after a JsonUtility round trip, while a copy made with
 * another id compares unequal. SafeInt and SafeFloat do arithmetic, comparisons, ToString and JSON
 * like plain numbers.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CoreRulesTests
{
    [Fact]
    public void FastItemKeepsItsIdentityAcrossBytesAndJsonWhileASplitIsAnotherItem()
    {
        Engine.Reset();
        ItemObject knife = ScriptableObject.CreateInstance<ItemObject>();
        knife.id = 3;
        FastItem item = knife.GetFastItem();
        item.count = 4;

        FastItem fromBytes = Core.FromByteArray<FastItem>(Core.ToByteArray(item));
        FastItem fromJson = JsonUtility.FromJson<FastItem>(JsonUtility.ToJson(item));

        Assert.True(fromBytes == item);
        Assert.True(fromJson == item);
        Assert.Equal(4, fromJson.count);
        Assert.True(item.Clone() == item);
        // A copy with a new id is a different item, even though its other fields match.
        Assert.True(item.CloneWithOtherId() != item);
        Assert.True(new FastItem() == FastItem.none);
        Assert.True(item != FastItem.none);
    }

    [Fact]
    public void SafeNumbersDoTheArithmeticCoinsScoreAndVitalsUse()
    {
        SafeInt coins = new SafeInt(100);
        coins += 200;
        coins = coins - 50;
        coins++;
        // 100 + 200 - 50 + 1 = 251.
        Assert.Equal(251, coins.Value);
        Assert.True(coins > 250 && coins < 252);
        Assert.Equal("251", coins.ToString());

        SafeFloat food = new SafeFloat(10.5f);
        food -= 0.5f;
        food = food + 5f;
        // 10.5 - 0.5 + 5 = 15.
        Assert.Equal(15f, food.Value);
        Assert.True(food <= 15f);

        SafeInt copy = JsonUtility.FromJson<SafeIntHolder>(JsonUtility.ToJson(new SafeIntHolder { value = coins })).value;
        Assert.Equal(251, copy.Value);
    }

    /// <summary>
    /// JsonUtility serializes the fields of a serializable object, so the holder wraps SafeInt to
    /// round-trip it as a field.
    /// </summary>
    [System.Serializable]
    public class SafeIntHolder
    {
        public SafeInt value;
    }
}
