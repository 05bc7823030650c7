/*
 * Turns a step's score into watermelon, apple and strawberry counts and adds them to both the
 * current-phase counts and the whole-exam totals held in FuncPara. It also counts full-score and
 * part-score steps in MyAward. Clear resets everything for a new exam, while PhaseClear resets
 * only the per-phase counts.
 */
using System.Collections.Generic;
using UnityEngine;
using Blueprint.Data;

public class FruitManager
{

    /// <summary>
    /// Resets the phase counts, the whole-exam totals and the MyAward step and bomb counters.
    /// </summary>
    public static void Clear()
    {
        FuncPara.appleCount = 0;
        FuncPara.watermelonCount = 0;
        FuncPara.strawberryCount = 0;

        FuncPara.totalAppleCount = 0;
        FuncPara.totalWatermelonCount = 0;
        FuncPara.totalStrawberryCount = 0;

        MyAward.PartScoreCount = 0;
        MyAward.FullScoreCount = 0;
        MyAward.BombCount = 0;
    }

    public static void PhaseClear()
    {
        FuncPara.appleCount = 0;
        FuncPara.watermelonCount = 0;
        FuncPara.strawberryCount = 0;
    }

    /// <summary>
    /// 改变水果数量：最核心的方法
    /// </summary>
    /// <param name="fruitScore"></param>
    public static void ChangeFruitNumber(int fruitScore)
    {
        int currentIndex = ExamClass.CurrentExecuteStep();
        // A step that timed out or used a hint counts as part score, and currentIndex must lie
        // within IsStepHint.
        if (ExamClass.OperationTimeOut || ExamClass.IsStepHint[currentIndex])
        {
            MyAward.PartScoreCount++;
        }
        else
        {
            MyAward.FullScoreCount++;
        }

        List<int> fruitList = new List<int>(GetFruitNumber(fruitScore));

        // The list order is watermelon, apple, strawberry, so index 1 feeds apples and index 0
        // feeds watermelons.
        FuncPara.appleCount += fruitList[1];
        FuncPara.watermelonCount += fruitList[0];
        FuncPara.strawberryCount += fruitList[2];

        FuncPara.totalAppleCount += fruitList[1];
        FuncPara.totalWatermelonCount += fruitList[0];
        FuncPara.totalStrawberryCount += fruitList[2];
    }

    /// <summary>
    /// 获得苹果/西瓜/草莓数量
    /// </summary>
    public static List<int> GetFruitNumber(int fruitScore)
    {
        List<int> list = new List<int>();
        int score = 0;
        // Greedy split: a score of 27 gives 2 watermelons (20), then 7 / 5 = 1 apple, leaving 2
        // strawberries.
        list.Add(fruitScore / 10);
        score = fruitScore % 10;
        list.Add(score / 5);
        score = score % 5;
        list.Add(score);
        return list;
    }
}
