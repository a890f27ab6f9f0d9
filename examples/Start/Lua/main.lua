-- The start's Lua entry: input of the start program, not game logic. It starts the game flow
-- (GameMain.DoStart leads to LuaEntry) and prints what reaches Lua.
local frames = 0

function LuaEntry(uiRoot, uiCamera, mainCamera, dropItemParent)
    print("LuaEntry", uiRoot, uiCamera, mainCamera, dropItemParent)
    GameMain.showMessage("Lua started", "Cancel", "OK")
end

function Update(deltaTime, unscaledDeltaTime)
    frames = frames + 1
end

function LuaSendEvent(id, ...)
    print("event", id, ...)
end

function LuaError(msg)
    print("LuaError", msg)
end

function LuaApplicationQuit()
    print("LuaApplicationQuit after " .. frames .. " frames")
end

GameMain.DoStart()
