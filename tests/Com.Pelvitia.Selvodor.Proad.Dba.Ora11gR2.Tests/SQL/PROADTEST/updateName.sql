update bind_item set name = {1} where id = {0}
