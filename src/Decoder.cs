/*
 * Turns a typed order into an action on a unit and returns a reply text. The order is lowercased,
 * trimmed and split on single spaces, and only the "fire" verb is recognized. decodeFire accepts
 * "fire NAME" or "fire N NAME", looks the class up by case-insensitive name, and fires only when
 * the unit has a target and canFire approves the count.
 */
using UnityEngine;

public abstract class Decoder
{
    public static string decode(DeployedUnit unit, string order)
    {
        string[] split = order.ToLower().Trim().Split(' ');
        if (split[0] == "fire")
            return decodeFire(unit, split);
        return "Wut ??";
    }

    private static string decodeFire(DeployedUnit unit, string[] array)
    {
        if (array.Length == 1)
            return "Fire what Sir ?";

        string name = array[1];
        string plural = "";
        int number = 1;

        // Example: "fire 3 torpedo" parses 3, so the class name is taken from the third token;
        // "fire torpedo" fails to parse and the second token becomes the name.
        if (int.TryParse(name, out number))
        {
            if (array.Length < 3)
                return "Can you specify what we have to fire Admiral ?";
            plural = array[2];
        }
        else
        {
            // Reset is needed because a failed TryParse leaves number at 0, not at its earlier
            // value of 1.
            number = 1;
            plural = array[1];
        }

        Class c = GameController.classFromUniqueNameLower(plural);
        if (c == null)
            return "The name of the missile could not be found";

        if (unit.getTarget() == null)
            return "Fire on what Sir ????";

        if (unit.canFire(c, number))
        {
            unit.fire(c, number);

            return "The " + number + " " + c.getName() + " will be fired ASAP !";
        }

        return "We don't have enough missiles Sir !";
    }
}
