/*
 * Assigns the player to A/B test groups at random and keeps every assignment in one PlayerPrefs
 * string under the key "ABTEST", with the values joined by underscores. CreateABTest draws a group
 * for one test and appends its value to that string. IsActive and GetValueForABTest read the same
 * string back and search it for known substrings. A test therefore reads as assigned only after
 * CreateABTest has run for it, in this session or an earlier one.
 */
using UnityEngine;


public class MLPABTestManager : Singleton<MLPABTestManager>
{
    /// <summary>
    /// These six values are both what gets written and what the readers search for, so changing one
    /// changes how strings stored in earlier sessions are read.
    /// </summary>
    public string USER_PRICE_099_VALUE = "USER_PRICE_099";
    public string USER_PRICE_199_VALUE = "USER_PRICE_199";

    public string USER_COINS_PER_STARS_TRUE_VALUE = "USER_COINS_PER_STARS_TRUE";
    public string USER_COINS_PER_STARS_FALSE_VALUE = "USER_COINS_PER_STARS_FALSE";

    public string USER_DAILY_CHALLENGE_TRUE_VALUE = "USER_DAILY_CHALLENGE_TRUE";
    public string USER_DAILY_CHALLENGE_FALSE_VALUE = "USER_DAILY_CHALLENGE_FALSE";

    protected MLPABTestManager()
    {
    }

    public void CreateABTest(MLPABTest abtest)
    {
        // Read before branching so the new value is appended to the groups already stored for
        // other tests instead of replacing them. Calling this twice for the same test appends a
        // second value for that test.
        string currentString = GetStringValueForABTest();

        if (abtest == MLPABTest.USER_PRICE)
        {
            // Range with int arguments excludes the upper bound, so rand is 0 or 1 and each price
            // group gets about half of the players.
            float rand = UnityEngine.Random.Range(0, 2);

            string value = rand == 0 ? USER_PRICE_099_VALUE : USER_PRICE_199_VALUE;
            string stringToSave = string.Empty;

            if(!string.IsNullOrEmpty(currentString))
            {
                // Example: the stored "USER_COINS_PER_STARS_FALSE" plus the drawn "USER_PRICE_199"
                // becomes "USER_COINS_PER_STARS_FALSE_USER_PRICE_199".
                stringToSave = currentString +"_"+value;
            }
            else
            {
                stringToSave = value;
            }

            PlayerPrefs.SetString("ABTEST", stringToSave);

        }

        if (abtest == MLPABTest.USER_COINS_PER_STARS)
        {
            // rand is 0 to 4, so only a draw of 0, about one player in five, lands in the TRUE
            // group.
            int rand = UnityEngine.Random.Range(0, 5);

            string value = rand == 0 ? USER_COINS_PER_STARS_TRUE_VALUE : USER_COINS_PER_STARS_FALSE_VALUE;
            string stringToSave = string.Empty;

            if (!string.IsNullOrEmpty(currentString))
            {
                stringToSave = currentString + "_" + value;
            }
            else
            {
                stringToSave = value;
            }

            PlayerPrefs.SetString("ABTEST", stringToSave);

        }

        if (abtest == MLPABTest.USER_DAILY_CHALLENGE)
        {
            int rand = UnityEngine.Random.Range(0, 5);

            // Here the one-in-five group is FALSE, and the other four draws give TRUE.
            string value = rand == 0 ? USER_DAILY_CHALLENGE_FALSE_VALUE : USER_DAILY_CHALLENGE_TRUE_VALUE;
            string stringToSave = string.Empty;

            if (!string.IsNullOrEmpty(currentString))
            {
                stringToSave = currentString + "_" + value;
            }
            else
            {
                stringToSave = value;
            }

            PlayerPrefs.SetString("ABTEST", stringToSave);
        }
    }

    public bool IsActive(MLPABTest abtest)
    {
        bool active = false;
        // A test counts as active when its name appears anywhere in the stored string, whichever
        // of its groups was drawn.
        string currentString = PlayerPrefs.GetString("ABTEST", string.Empty);

        if (abtest == MLPABTest.USER_PRICE)
        {
            if(!string.IsNullOrEmpty(currentString) && currentString.Contains("USER_PRICE"))
            {
                active = true;
            }
        }

        if (abtest == MLPABTest.USER_COINS_PER_STARS)
        {
            if (!string.IsNullOrEmpty(currentString) && currentString.Contains("USER_COINS_PER_STARS"))
            {
                active = true;
            }
        }

        if (abtest == MLPABTest.USER_DAILY_CHALLENGE)
        {
            if (!string.IsNullOrEmpty(currentString) && currentString.Contains("USER_DAILY_CHALLENGE"))
            {
                active = true;
            }
        }

        return active;
    }

    ///Provisional. Everything abtest related should use these methods.
    public string GetValueForABTest(MLPABTest abTest)
    {
        // Stays empty when nothing is stored or the test is not active, so callers must treat an
        // empty result as not assigned.
        string finalValue = string.Empty;

        string value = PlayerPrefs.GetString("ABTEST", string.Empty);

        if (!string.IsNullOrEmpty(value) && IsActive(abTest))
        {
            if (abTest == MLPABTest.USER_PRICE)
            {
                // Only the 099 value is searched for, so any stored string that holds the test
                // name but not that value reads as 199.
                finalValue = value.Contains(USER_PRICE_099_VALUE) ? USER_PRICE_099_VALUE : USER_PRICE_199_VALUE;
            }
            else if (abTest == MLPABTest.USER_COINS_PER_STARS)
            {
                finalValue = value.Contains(USER_COINS_PER_STARS_TRUE_VALUE) ? USER_COINS_PER_STARS_TRUE_VALUE : USER_COINS_PER_STARS_FALSE_VALUE;
            }
            else if (abTest == MLPABTest.USER_DAILY_CHALLENGE)
            {
                // The FALSE value is searched for here, so a string holding the test name without
                // it reads as TRUE.
                finalValue = value.Contains(USER_DAILY_CHALLENGE_FALSE_VALUE) ? USER_DAILY_CHALLENGE_FALSE_VALUE : USER_DAILY_CHALLENGE_TRUE_VALUE;
            }
        }

        return finalValue;
    }

    public string GetStringValueForABTest()
    {
        // Returns the empty string rather than null when nothing is stored.
        string stringValue = string.Empty;

        string value = PlayerPrefs.GetString("ABTEST", string.Empty);

        if (!string.IsNullOrEmpty(value))
        {
            stringValue = value;
        }

        return stringValue;
    }

}
